/*
 * A melee weapon whose damage collider is on only while the local player's weapons-usage animator
 * layer is in the state named animationOnUse. Using the weapon only fires that animation trigger.
 * The collider is switched off whenever the component is enabled, and it is toggled only when the
 * wanted state changes.
 */
using UnityEngine;

[RequireComponent(typeof(Item))]
public class MeleeWeaponItem : WeaponItem
{
    bool enableWeaponDamage = false;

    public Collider damageCollider;

    private void OnEnable()
    {
        EnableMeleeWeaponDamage(false);
    }

    void Update()
    {
        // Runs the base attack timing and mouse input, which may call OnWeaponUse this frame.
        base.Update();

        var currAnimWeaponUsed = GameSystem.instance.localPlayer.GetCurrentAnimatorStateInfo((int)AnimatorLayer.WeaponsUsage);

        bool enableWeapon = false;
        if (currAnimWeaponUsed.IsName(animationOnUse))
            enableWeapon = true;

        if (enableWeaponDamage != enableWeapon)
        {
            EnableMeleeWeaponDamage(enableWeapon);
        }
    }

    private void EnableMeleeWeaponDamage(bool enable)
    {
        enableWeaponDamage = enable;
        damageCollider.enabled = enable;
    }

    public override void OnWeaponUse()
    {
        if (!string.IsNullOrEmpty(animationOnUse))
            player.SetAnimatorTrigger(animationOnUse);
    }
}
