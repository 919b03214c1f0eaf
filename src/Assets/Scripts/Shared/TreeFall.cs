/*
 * Gives the destroyable object the falling time as its disappear time. Once it reports
 * droppedDown, adds a gravity rigidbody with a small diagonal impulse so the tree topples. While
 * it falls, any unit that collides with it stops colliding with it.
 */
using UnityEngine;

[RequireComponent(typeof(DestroyableObject))]
public class TreeFall : MonoBehaviour
{
    public float fallingTime = 2f;
    private bool falling = false;
    private DestroyableObject destroyableObject;

    private void Start()
    {
        destroyableObject = GetComponent<DestroyableObject>();
        destroyableObject.disappearTime = fallingTime;
    }

    private void Update()
    {
        if(destroyableObject.droppedDown && !falling)
        {
            Rigidbody rb = gameObject.AddComponent<Rigidbody>();
            // Runs only once, because falling is set at the end of this block; without the flag a
            // Rigidbody would be added every frame.
            rb.isKinematic = false;
            rb.useGravity = true;
            rb.AddForce(Vector3.right + Vector3.forward, ForceMode.Impulse);

            // IMPORTANT! so enemy can pass through
            if (GetComponent<MeshCollider>())
            {
                // A non-kinematic Rigidbody needs a convex MeshCollider.
                GetComponent<MeshCollider>().convex = true;
            }

            falling = true;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (falling)
        {
            // it is falling and player or enemy collided with it
            if(collision.gameObject.GetComponent<UnitStats>())
            {
                // unit does not collide with it
                Physics.IgnoreCollision(collision.collider, GetComponent<Collider>());
            }
        }
    }
}
