/*
 * Deals damage to UnitStats owners touched by this object's triggers or collisions, filtered by
 * whether the target is a player. Each damaged collider is listed with a cooldown of
 * makeDamageEverySeconds in a parallel list. LateUpdate counts the cooldowns down and removes
 * expired entries, so a target in steady contact is hit once per interval. Enter and stay both
 * skip listed colliders. With destroyOnTargetHit, the object destroys itself after landing a hit
 * on entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class MakeDamageOnHit : MonoBehaviour
{
    public bool playerTarget = true;
    public bool enemyTarget = false;

    public float makeDamageEverySeconds = 0.5f;

    public float damage = 1f;
    public bool destroyOnTargetHit = false;

    //List of colliders hitted by weapon
    List<Collider> hittedColliders;
    /// <summary>
    /// Kept the same length and order as hittedColliders; entry i is the time left before collider
    /// i can be damaged again.
    /// </summary>
    List<float> hittedCollidersCooldown;

    void Start()
    {
        hittedColliders = new List<Collider>();
        hittedCollidersCooldown = new List<float>();
    }

    void LateUpdate()
    {
        //Calculate every hittedCollider cooldown and remove if can damage again
        for (int i = 0; i < hittedColliders.Count;)
        {
            hittedCollidersCooldown[i] -= Time.deltaTime;
            if (hittedCollidersCooldown[i] <= 0.0f)
            {
                hittedColliders.RemoveAt(i);
                hittedCollidersCooldown.RemoveAt(i);
            }
            else
                i++;
        }
    }

    private void SetCooldown(int index)
    {
        
    }

    void AddColliderToList(Collider toAdd)
    {
        hittedColliders.Add(toAdd);
        hittedCollidersCooldown.Add(makeDamageEverySeconds);
    }

    private void OnTriggerEnter(Collider other)
    {
        OnColliderEnter(other);
    }

    private void OnCollisionEnter(Collision collision)
    {
        OnColliderEnter(collision.collider);
    }

    private void OnTriggerStay(Collider other)
    {
        OnColliderStay(other);
    }

    private void OnCollisionStay(Collision collision)
    {
        OnColliderStay(collision.collider);
    }

    void OnColliderStay(Collider other)
    {
        if (!hittedColliders.Exists(c => c == other))
        {
            UnitStats unitStats = other.GetComponent<UnitStats>();
            if (unitStats != null)
            {
                // Players are hit when playerTarget is set and non-players when enemyTarget is
                // set; both can be on.
                if ((playerTarget == true && unitStats.isPlayer == true) || (enemyTarget == true && unitStats.isPlayer == false))
                {
                    unitStats.TakeDamage(damage);
                    AddColliderToList(other);
                }
            }
        }
    }

    private void OnColliderEnter(Collider other)
    {
        UnitStats unitStats = other.GetComponent<UnitStats>();
        if (unitStats != null)
        {
            if ((playerTarget == true && unitStats.isPlayer == true) || (enemyTarget == true && unitStats.isPlayer == false))
            {
                int index = hittedColliders.FindIndex(c => c == other);

                // Already hit within the cooldown, so nothing happens here, including no
                // self-destruction.
                if (index >= 0)
                    return;

                unitStats.TakeDamage(damage);

                AddColliderToList(other);

                // Only the enter path destroys the object; continued contact deals damage without
                // it.
                if (destroyOnTargetHit)
                    Destroy(this.gameObject);
            }
        }
    }
}
