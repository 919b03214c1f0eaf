/*
 * Runs a zombie's chase-and-attack loop each frame. It targets the closest player within
 * focusOnTargetRange and chases with the NavMeshAgent. It stops to attack when the target is
 * within attackMeleeRange, or when an object enemies may break is found ahead. While attacking,
 * the agent is off, the NavMeshObstacle is on and the rigidbody's position is frozen. The attack
 * state behaviour sets attackAnimation and zombieAttackEnded, and once an attack ends, Update
 * restores movement.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class ZombieMovementController : MonoBehaviour
{
    public float focusOnTargetRange = 5f;
    public float lostFocusOnTargetRange = 7f;
    public float attackMeleeRange = 1f;
    public float attackMeleeApplyDamageRange = 1.6f;
    public bool goToMiddle;
    public bool attackAnimation;

    private GameObject target;
    private DestroyableObject destroyableObjectTarget;
    private Vector3 prevDestinationPos;

    private NavMeshAgent navMeshAgent;
    private Zombie zombie;
    private Animator animator;
    private Quaternion? rotateToTarget;
    private NavMeshObstacle navMeshObstacle;
    private Rigidbody rb;

    // set in zombie attack animation
    public bool zombieAttackEnded;
    private bool stopMovement;

    void Start()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        zombie = GetComponent<Zombie>();
        animator = GetComponent<Animator>();

        prevDestinationPos = transform.position;
        zombie.OnZombieDeath += OnZombieDeath;
        navMeshObstacle = GetComponent<NavMeshObstacle>();
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (rotateToTarget.HasValue)
        {
            var currentRotation = transform.rotation;
            var angle = Quaternion.Angle(currentRotation, rotateToTarget.Value);
            if (angle > 5)
            {
                // The fraction 180 * deltaTime / angle turns about 180 degrees per second. At 90
                // degrees and deltaTime 0.02 it covers 0.04 of the gap, which is 3.6 degrees.
                // Within 5 degrees the rotation snaps and the pending turn is cleared.
                transform.rotation = Quaternion.Slerp(currentRotation, rotateToTarget.Value, 180 * Time.deltaTime / angle);
            }
            else
            {
                transform.rotation = rotateToTarget.Value;
                rotateToTarget = null;
            }
        }

        if (navMeshAgent.enabled && target &&  Vector3.Distance(target.transform.position, transform.position) <= navMeshAgent.stoppingDistance)
        {
            navMeshAgent.Stop();
        }

        // After an attack, forget the object being hit, free the position while keeping rotation
        // frozen, and let movement resume.
        if (zombieAttackEnded)
        {
            destroyableObjectTarget = null;
            rb.constraints = RigidbodyConstraints.FreezeRotation;
            stopMovement = false;
        }

        if (!zombie.IsAlive())
        {
            return;
        }

        // The lost range is larger than the focus range. With 5 and 7, a player between them keeps
        // being chased but would not be newly picked.
        if (target && Vector3.Distance(target.transform.position, transform.position) > lostFocusOnTargetRange)
        {
            target = null;
        }

        if (!target)
        {
            SetTargetToClosestPlayer();
        }

        if (target && !attackAnimation && TargetInRange())
        {
            AttackPlayer();
            stopMovement = true;
        }

        if (!attackAnimation)
        {
            AttackObjectInFront();
        }

        UpdateDestination();

        // A disabled agent counts as infinitely far. That also short-circuits the next condition
        // before it reads the agent again.
        float remainingDistance = navMeshAgent.enabled ?  navMeshAgent.remainingDistance : Mathf.Infinity;

        bool stopAnimation = remainingDistance != Mathf.Infinity && navMeshAgent.pathStatus == NavMeshPathStatus.PathComplete
            && navMeshAgent.remainingDistance - 0.01f < navMeshAgent.stoppingDistance;

        if (stopMovement)
        {
            stopAnimation = true;
        }

        if (stopAnimation)
        {
            animator.SetFloat("ZombieSpeed", 0);
        }
        else
        {
            animator.SetFloat("ZombieSpeed", 1);
        }

        if (attackAnimation)
        {
            rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
        }

        // The obstacle stands in for the agent while it is off, so other agents route around an
        // attacking zombie.
        navMeshObstacle.enabled = !navMeshAgent.enabled;
        // Cleared at the end of every Update, so the flag is seen for one frame only.
        zombieAttackEnded = false;
    }

    bool TargetInRange()
    {
        return Vector3.Distance(target.transform.position, transform.position) <= attackMeleeRange;
    }

    void SetTargetToClosestPlayer()
    {
        // Seeding with focusOnTargetRange means only players strictly closer than it can be
        // chosen. If none are, the target becomes null.
        float closestPlayerDistance = focusOnTargetRange;
        GameObject closestPlayer = null;
        foreach (var player in GameSystem.instance.players)
        {
            float dist = Vector3.Distance(player.transform.position, transform.position);
            if (dist < closestPlayerDistance)
            {
                closestPlayerDistance = dist;
                closestPlayer = player;
            }
        }
        target = closestPlayer;
    }

    void AttackPlayer()
    {
        // Using the zombie's own y keeps the turn to yaw only.
        rotateToTarget = Quaternion.LookRotation(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z) - transform.position);
        attackAnimation = true;
        navMeshAgent.enabled = false;
        animator.SetBool("Attack", true);
    }

    void AttackObjectInFront()
    {
        var forwardVector = transform.TransformDirection(Vector3.forward);
        forwardVector.y = 0;
        if (Physics.Raycast(transform.position, forwardVector, out RaycastHit hit, attackMeleeRange, ~(GameLayers.DestroyableObjects)))
        {
            GameObject destroyableObject = Algorithm.GetFirstParentWithTag(hit.collider.gameObject,
                DestroyableObject.objectTag);
            if (destroyableObject)
            {
                destroyableObjectTarget = destroyableObject.GetComponent<DestroyableObject>();
                if (destroyableObjectTarget.canEnemiesDestroy)
                {
                    attackAnimation = true;
                    // Clearing the flag here means UpdateDestination later in this frame does not
                    // treat the attack as just ended.
                    if (zombieAttackEnded)
                    {
                        zombieAttackEnded = false;
                        return;
                    }
                }
                else
                {
                    destroyableObjectTarget = null;
                }
            }
        }
    }

    /// <summary>
    /// The blocking object takes damage first, passed as non-player damage so it does not count
    /// toward the player's drop share. Otherwise the target player takes damage only within
    /// attackMeleeApplyDamageRange. That range is 1.6 against a 1.0 attack range, so a hit still
    /// lands on a player who stepped back slightly.
    /// </summary>
    void ZombieApplyAttack()
    {
        if (destroyableObjectTarget)
        {
            destroyableObjectTarget.TakeDamage(zombie.damage, false);
        }
        else if (target && Vector3.Distance(target.transform.position, transform.position) <= attackMeleeApplyDamageRange)
        {
            target.GetComponent<PlayerStats>().TakeDamage(zombie.damage);
        }
    }

    /// <summary>
    /// Without a target, the zombie heads to the world origin if goToMiddle is set, and otherwise
    /// keeps its last destination. The agent gets a new destination only when it changes or an
    /// attack just ended.
    /// </summary>
    void UpdateDestination()
    {
        if (attackAnimation)
        {
            navMeshAgent.enabled = false;
            animator.SetBool("Attack", true);
            return;
        }

        navMeshAgent.enabled = true;
        animator.SetBool("Attack", false);

        Vector3 newDestination = prevDestinationPos;

        if (!target)
        {
            if (goToMiddle)
            {
                newDestination = Vector3.zero;
            }
        }
        else
        {
            newDestination = target.transform.position;
        }

        if (zombieAttackEnded || newDestination != prevDestinationPos)
        {
            if (navMeshAgent.enabled)
            {
                navMeshAgent.destination = newDestination;
                prevDestinationPos = newDestination;
            }
        }
    }

    /// <summary>
    /// Making the rigidbody kinematic and disabling the agent and this component stops all further
    /// movement and Update calls.
    /// </summary>
    void OnZombieDeath()
    {
        var rb = GetComponent<Rigidbody>();
        if (rb)
        {
            rb.isKinematic = true;
        }
        navMeshAgent.enabled = false;
        this.enabled = false;
    }
}
