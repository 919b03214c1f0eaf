/*
 * Watches a zombie's UnitStats and copies its movement speed to the NavMeshAgent each frame. On
 * the first frame hp is zero or less, it raises OnZombieDeath and starts a coroutine. The
 * coroutine turns off collision and navigation, plays the death animation and destroys the object
 * 2.5 seconds later.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;

public class Zombie : MonoBehaviour
{
    public float damage = 2f;

    NavMeshAgent navMeshAgent;
    [HideInInspector]
    public UnitStats stats;
    Animator animator;

    private bool alive = true;


    public bool IsAlive() => alive;

    public event System.Action OnZombieDeath;

    // Start is called before the first frame update
    void Start()
    {
        stats = GetComponent<UnitStats>();
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (stats.hp <= 0)
        {
            // alive is cleared in the coroutine's first step, which runs inside StartCoroutine, so
            // the event and coroutine fire once.
            if (alive)
            {
                OnZombieDeath?.Invoke();
                StartCoroutine(ZombieDied());
            }
        }
        navMeshAgent.speed = stats.movementSpeed;
    }
    IEnumerator ZombieDied()
    {
        alive = false;
        gameObject.GetComponent<Collider>().enabled = false;
        navMeshAgent.enabled = false;
        animator.SetBool("Death", true);

        yield return new WaitForSeconds(2.5f);

        Destroy(this.gameObject);
    }
}
