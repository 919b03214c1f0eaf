using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public Rigidbody rb;
    public PlayerStats playerStats;
    /// <summary>
    /// Animator state names during which input is ignored and rotation is held.
    /// </summary>
    public List<String> animationsWhenNotMove = new List<String>();

    private Animator animator;
    // State animations hashed values (for performance)
    List<int> animationsWhenNotMoveHashed = new List<int>();
    // Our blendspace parameters hashed values
    int speedX = Animator.StringToHash("SpeedX");
    int speedY = Animator.StringToHash("SpeedY");
    // Fixing bug caused by animations, last Quaternion when cannot rotate (when Animator attack state is used)
    Quaternion prevRotation = Quaternion.identity;

    private Vector3 up;
    private Vector3 right;

    void Start()
    {
        foreach (String animName in animationsWhenNotMove)
        {
            animationsWhenNotMoveHashed.Add(Animator.StringToHash(animName));
        }

        animator = GetComponent<Animator>();
        // Camera-relative axes are taken once in Start, so later camera turns are not followed.
        // They are flattened so camera tilt does not slow movement; a camera pointing straight
        // down would give a zero vector.
        up = Camera.main.transform.forward;
        up.y = 0;
        up = Vector3.Normalize(up);
        // right is perpendicular to up
        right = Quaternion.Euler(0, 90, 0) * up;
    }

    private void FixedUpdate()
    {
        // Only animator layer 0 is checked.
        int currAnimNameHash = animator.GetCurrentAnimatorStateInfo(0).shortNameHash;
        // if controlled by unity animations (for example picking up an item)
        if (animationsWhenNotMoveHashed.Contains(currAnimNameHash))
        {
            // rotation may be changed (root motion) so we need to set it to prev one
            transform.rotation = prevRotation;
            return;
        }

        float yAxis = Input.GetAxis("Vertical");
        float xAxis = Input.GetAxis("Horizontal");
        Vector3 DirUp = (up * yAxis);
        Vector3 DirRight = (right * xAxis);
        Vector3 corDirMov = DirUp + DirRight;

        if (corDirMov == Vector3.zero)
        {
            // Kinematic while there is no input, so the body ignores forces and is not pushed
            // while standing.
            rb.isKinematic = true;
        }
        else
        {
            rb.isKinematic = false;
        }
        // ^
        // |    o
        // |   /
        // V  o mouse
        Vector2 objectPos = Camera.main.WorldToViewportPoint(transform.position);
        Vector2 mousePos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        // Example: with the mouse straight right of the player in viewport space, the angle is 180
        // and the yaw becomes 45.
        float angle = Mathf.Atan2(objectPos.y - mousePos.y, objectPos.x - mousePos.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(new Vector3(0, 180 - angle + 45, 0));
        prevRotation = transform.rotation;
        // Input in the player's local space feeds the blend tree: forward to SpeedY, sideways to
        // SpeedX.
        Vector3 relativeDir = transform.InverseTransformDirection(corDirMov);

        // A damp time of 0.1 s smooths changes in the blend values.
        animator.SetFloat(speedY, relativeDir.z, 0.1f, Time.deltaTime);
        animator.SetFloat(speedX, relativeDir.x, 0.1f, Time.deltaTime);

        // Diagonal input can exceed 1 per axis, for example 0.707 + 0.707 ≈ 1.414, which is
        // clamped to 1.
        corDirMov.x = Mathf.Clamp(corDirMov.x, -1, 1);
        corDirMov.z = Mathf.Clamp(corDirMov.z, -1, 1);
        // In FixedUpdate, deltaTime is the fixed step, so a 0.02 step multiplies the force by 50.
        rb.AddForce(corDirMov * playerStats.movementSpeed / Time.deltaTime);
    }
}
