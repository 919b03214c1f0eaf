/*
 * Health shared by units: damage never takes hp below zero, and the death event fires when hp
 * reaches zero.
 */
using System;
using UnityEngine;

public class UnitStats : MonoBehaviour
{
    public float hp = 10, maxHp = 10, movementSpeed = 1;
    public bool isPlayer;

    public event Action onDeathEvent;

    public virtual void TakeDamage(float damage)
    {
        // Damage at zero hp is ignored, so repeated hits on a dead unit don't raise the death
        // event again.
        if (hp <= 0f)
        {
            return;
        }

        hp = Mathf.Max(hp - damage, 0f);
        if (hp == 0f)
        {
            onDeathEvent?.Invoke();
        }
    }
}
