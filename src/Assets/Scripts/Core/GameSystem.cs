/*
 * Holds references shared across the scene, reachable through the static instance that Awake sets.
 * It offers two actions on the local player: opening or closing the inventory together with its
 * container and equipped slots, and swapping the Animator's controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSystem : MonoBehaviour
{
    public enum AnimationSetType
    {
        DefaultAnimations,
        ToolAnimations,
        MeleeWeaponAnimations,
        BowAnimations
    }

    public static GameSystem instance;

    public List<GameObject> players = new List<GameObject>();
    public Player localPlayer;
    public PlayerStats playerStats;
    public ItemsContainer inventoryContainer;
    public CampfireUI campfireUI;
    public List<RuntimeAnimatorController> animationSets = new List<RuntimeAnimatorController>();

    private void Awake()
    {
        instance = this;
    }

    public void OpenPlayerInventory(bool open)
    {
        Inventory inventory = localPlayer.GetComponent<Inventory>();
        inventory.OpenInventory(open);
        inventoryContainer.OpenContainer(open);
        inventory.itemsContainerEquipped.OpenContainer(open);
    }

    public void SetPlayerAnimationPack(AnimationSetType animationSetType)
    {
        // The enum value indexes animationSets, so the list must follow the enum's order (index 0
        // default, 3 bow) and hold an entry for each value used.
        localPlayer.GetComponent<Animator>().runtimeAnimatorController = animationSets[(int)animationSetType];
    }
}
