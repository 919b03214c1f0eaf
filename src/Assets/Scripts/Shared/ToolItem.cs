/*
 * When its item is used from the toolbar, this casts a ray forward from the player over the tool's
 * range. It damages the hit object's DestroyableObject, found on the object or an ancestor, when
 * that object's type matches the tool or is Any. Use is skipped while the player cannot take a
 * trigger or is already in the use animation.
 */
using UnityEngine;

[RequireComponent(typeof(Item))]
public class ToolItem : MonoBehaviour
{
    [Header("ToolItem")]
    [Space(10f)]
    public DestroyableObject.DestroyableType toolType;
    public float damage = 20f;
    public float range = 1f;

    public string animationTriggerOnUse;

    private void Awake()
    {
        GetComponent<Item>().OnUseWhileInToolbarEvent += OnUseWhileInToolbar;
    }

    public void OnUseWhileInToolbar(Player player)
    {
        if (!player.CanSetTrigger() || player.GetCurrentAnimatorStateInfo().IsName(animationTriggerOnUse))
        {
            return;
        }

        Vector3 playerForwardDir = player.transform.TransformDirection(Vector3.forward);
        // compensate y of raycast
        playerForwardDir.y = 0;
        RaycastHit hit;
        if (Physics.Raycast(player.transform.position, playerForwardDir, out hit, range, ~GameLayers.DestroyableObjects))
        {
            DestroyableObject destroyableObject = null;
            if (hit.collider.gameObject.GetComponent<DestroyableObject>())
            {
                destroyableObject = hit.collider.gameObject.GetComponent<DestroyableObject>();
            }
            else
            {
                destroyableObject = FindParentWithComponent(hit.collider.gameObject);
            }
            
            if (destroyableObject)
            {
                if (toolType == destroyableObject.destroyableType || destroyableObject.destroyableType == DestroyableObject.DestroyableType.Any)
                {
                    player.SetAnimatorTrigger(animationTriggerOnUse);
                    destroyableObject.TakeDamage(damage, true);
                }
            }
        }
    }

    /// <summary>
    /// Walks up from the hit object's parent and returns the nearest ancestor's DestroyableObject,
    /// or null at the root. The hit object itself is not checked here.
    /// </summary>
    private DestroyableObject FindParentWithComponent(GameObject childObject)
    {
        Transform parent = childObject.transform;
        while (parent.parent != null)
        {
            if (parent.parent.GetComponent<DestroyableObject>())
            {
                return parent.parent.gameObject.GetComponent<DestroyableObject>();
            }
            else
            {
                parent = parent.parent.transform;
            }
        }
        return null;
    }
}
