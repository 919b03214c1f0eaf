/*
 * Platform at one edge of the map where zombies appear; its middle is the floor object's position.
 */
using UnityEngine;
using UnityEngine.AI;

public class SpawningPlatform : MonoBehaviour
{
    public Direction direction;
    [Space(5)]
    public GameObject floor;
    public NavMeshLink navMeshLink;

    public Vector3 MiddleOfPlatform {
        get
        {
            return floor.transform.position;
        } 
    }

    /// <summary>
    /// Sets position and size according to given map size
    /// </summary>
    public void SetPositionAndSize(int mapSize)
    {
        // The direction picks an axis and sign, which the map size then scales.
        Vector3 dir = Vector3.zero;
        switch (direction)
        {
            case Direction.N:
                dir.z = 1; 
                break;
            case Direction.E:
                dir.x = 1; 
                break;
            case Direction.S:
                dir.z = -1;
                break;
            case Direction.W:
                dir.x = -1; 
                break;
        }
        // positioning to bounding walls
        dir *= (mapSize / 2 - 2);
        transform.position = dir;

        // scaling to bounding walls
        float newSize = 2f + (float)(mapSize / 10.0);
        transform.localScale = new Vector3(newSize, 1, 1);
    }
}
