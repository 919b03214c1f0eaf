/*
 * Player health that applies damage reduction and raises one event whenever hp actually changes,
 * on both damage and healing.
 */
using System;
using UnityEngine;

public class PlayerStats : UnitStats
{
    [Range(0f, 1f)]
    public float damageReduction;

    public event Action onPlayerTakeDamageEvent;

    private void Awake()
    {
        isPlayer = true;
    }

    public override void TakeDamage(float damage)
    {
        float hpBefore = hp;
        // With a reduction of 0.25, a hit of 8 removes 6.
        base.TakeDamage(damage * (1f - damageReduction));
        if (hp != hpBefore)
        {
            onPlayerTakeDamageEvent?.Invoke();
        }
    }

    public void Heal(float value)
    {
        float hpBefore = hp;
        // Healing stops at maxHp, so healing at full health raises no event.
        hp = Mathf.Min(hp + value, maxHp);
        if (hp != hpBefore)
        {
            onPlayerTakeDamageEvent?.Invoke();
        }
    }
}
