/*
 * Sets the chosen sprite on Start. Each frame it turns the object to point away from the main
 * camera, sharing the camera's up direction.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteFaceCamera : MonoBehaviour
{
    public Sprite sprite;

    private void Start()
    {
        GetComponent<SpriteRenderer>().sprite = sprite;
    }

    void Update()
    {
        gameObject.transform.rotation = Quaternion.LookRotation(transform.position - Camera.main.transform.position,
        Camera.main.transform.rotation * Vector3.up);
    }
}
