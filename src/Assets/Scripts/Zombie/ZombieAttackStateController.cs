/*
 * Animator state behaviour for the zombie attack state. Entering sets attackAnimation. Exiting
 * clears it and sets zombieAttackEnded, which ZombieMovementController reads and then clears at
 * the end of its Update.
 */
using UnityEngine;

public class ZombieAttackStateController : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<ZombieMovementController>().attackAnimation = true;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<ZombieMovementController>().attackAnimation = false;
        animator.GetComponent<ZombieMovementController>().zombieAttackEnded = true;
    }
}
