/*
 * Turns off a zombie's renderer, animator, collider and movement controller while no player is
 * within disableDistance, and turns them back on when one comes near. componentsDisabled records
 * the last applied state, so components are toggled only when it changes. With
 * notDisableIfZombieGoToMiddle set, a zombie whose movement controller has goToMiddle switches
 * this script off in Awake and is never hidden.
 */
using UnityEngine;

public class DisableZombieWhenTooFar : MonoBehaviour
{
    public float disableDistance = 20f;
    public bool notDisableIfZombieGoToMiddle = true;

    [Space(10)]
    public Renderer zombieRenderer;

    bool componentsDisabled = false;
    Animator animator;
    Collider zombieCollider;
    ZombieMovementController zombieMovementController;

    private void Awake()
    {
        if (notDisableIfZombieGoToMiddle)
        {
            if(GetComponent<ZombieMovementController>().goToMiddle)
            {
                // Returns before the component references are cached; a disabled script's Update
                // does not run.
                enabled = false;
                return;
            }
        }

        animator = GetComponent<Animator>();
        zombieCollider = GetComponent<Collider>();
        zombieMovementController = GetComponent<ZombieMovementController>();
    }
    void Update()
    {
        // Starts assuming the zombie should be hidden; any one player closer than disableDistance
        // (20 by default) keeps it active.
        bool toDisable = true;
        foreach (GameObject p in GameSystem.instance.players)
        {
            if(Vector3.Distance(transform.position, p.transform.position) < disableDistance)
            {
                toDisable = false;
                break;
            }
        }

        if (toDisable != componentsDisabled)
        {
            DisableComponents(toDisable);
        }
    }

    void DisableComponents(bool toDisable)
    {
        // The renderer is optional; the other three components are fetched in Awake and used
        // without checks.
        if (zombieRenderer)
        {
            zombieRenderer.enabled = !toDisable;
        }
        animator.enabled = !toDisable;
        zombieCollider.enabled = !toDisable;
        zombieMovementController.enabled = !toDisable;
        componentsDisabled = toDisable;
    }
}
