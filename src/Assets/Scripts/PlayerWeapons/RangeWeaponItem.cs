/*
 * Fires a projectile toward the mouse cursor. The camera ray through the cursor is intersected
 * with a horizontal plane at the spawn point's height, and the projectile is turned toward that
 * point at its own height. If the ray misses the plane, nothing spawns and no animation plays.
 */
using UnityEngine;

[RequireComponent(typeof(Item))]
public class RangeWeaponItem : WeaponItem
{
    public GameObject projectileToSpawn;
    public GameObject spawnProjectilePoint;

    public override void OnWeaponUse()
    {
        Vector3 mousePosition = Input.mousePosition;
        Ray ray = Camera.main.ScreenPointToRay(mousePosition);
        // Upward normal through the spawn height; only the y of the given point matters.
        Plane plane = new Plane(Vector3.up, new Vector3(0, spawnProjectilePoint.transform.position.y, 0));

        if (plane.Raycast(ray, out float distance))
        {
            var projectile = Instantiate(projectileToSpawn, spawnProjectilePoint.transform.position, projectileToSpawn.transform.rotation);
            var target = ray.GetPoint(distance);
            // The target's y is replaced with the projectile's own y, so the shot flies level.
            projectile.transform.LookAt(new Vector3(target.x, projectile.transform.position.y, target.z));
            // Marked as a player attack, so Projectile damages only non-players.
            projectile.GetComponent<Projectile>().playerAttack = true;
            if (!string.IsNullOrEmpty(animationOnUse))
                player.SetAnimatorTrigger(animationOnUse);
        }
    }
}
