/*
 * Plays the game scene as the player: moving and turning against the camera, standing still while
 * chopping, picking up the nearest item, holding the selected toolbar item, equipment slots,
 * dragging between slots and using a potion. Tests read results from the player's transform and
 * animator, the inventory container and the text that show returns.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Scene 1 from the player's side: the starter items lie around the player, wood 2 units north (W D).
public class PlayerTests
{
    private static Player Player => GameSystem.instance.localPlayer;

    private static Item Slot(int index) => GameSystem.instance.inventoryContainer.items[index];

    [Fact]
    public void MovementFollowsTheKeysRelativeToTheCameraWhichFollows()
    {
        Play.Start(1);
        Vector3 start = Player.transform.position;
        // The camera's offset from the player is expected to be exactly the same after the move.
        Vector3 offset = Camera.main.transform.position - start;

        Play.Do("hold D", "wait 0.5");
        Assert.NotEqual(0f, Player.GetComponent<Animator>().GetFloat("SpeedX"));
        Play.Do("release D", "wait 0.2");
        Vector3 moved = Player.transform.position - start;

        // Half a second of D plus stopping moves the player 1.5 to 2.6 units, along the camera's
        // right within 5 degrees.
        Assert.InRange(moved.magnitude, 1.5f, 2.6f);
        Assert.True(Vector3.Angle(moved, Camera.main.transform.right) < 5f);
        Assert.Equal(offset, Camera.main.transform.position - Player.transform.position);
        Vector3 stopped = Player.transform.position;
        Play.Do("wait 0.2");
        Assert.Equal(stopped, Player.transform.position);

        // Moving the mouse to 1500, 540 is expected to turn the player toward the camera's right.
        Play.Do("mouse 1500 540", "wait 0.05");
        Assert.True(Vector3.Angle(Player.transform.forward, Camera.main.transform.right) < 5f);
    }

    [Fact]
    public void ThePlayerStandsStillWhileChopping()
    {
        Play.Start(1);
        GameSystem.instance.SetPlayerAnimationPack(GameSystem.AnimationSetType.ToolAnimations);
        Vector3 start = Player.transform.position;

        // The chop trigger under the tool animation set keeps the player in place even while D is
        // held.
        Player.SetAnimatorTrigger("Chop");
        Play.Do("hold D", "wait 0.3");

        Assert.Equal(start, Player.transform.position);
    }

    [Fact]
    public void TheNearestItemInReachShowsItsNameAndEPicksItUpOntoItsStack()
    {
        Play.Start(1);
        Assert.DoesNotContain("InteractionText", Play.Do("show"));
        Play.Walk("W D", 0.3f);
        Item near = Play.NewItem("Wood", 2);
        near.transform.position = Player.transform.position + new Vector3(0.2f, 0f, 0f);
        near.name = "Firewood";
        // The extra wood, renamed and placed 0.2 units away, is the nearest item, so its name is
        // the one shown.
        Assert.Contains("InteractionText \"Firewood\"", Play.Do("wait 0.1", "show"));

        Play.Do("key E", "wait 0.1", "key E", "wait 0.1");

        // Two presses of E pick up the 2 nearby and then the 5 lying on the ground, making one
        // stack of 7 in slot 0.
        Assert.Equal(7, Slot(0).itemCount);
        Assert.Contains("Count \"7\"", Play.Do("show"));
        Play.Walk("W", 0.6f);
        Assert.DoesNotContain("InteractionText", Play.Do("show"));
    }

    [Fact]
    public void FullInventoryLeavesTheItemOnTheGround()
    {
        Play.Start(1);
        ItemsContainer container = GameSystem.instance.inventoryContainer;
        for (int i = 0; i < container.items.Length; i++)
        {
            container.AddItem(Play.NewItem("Sword"));
        }

        Play.Walk("W D", 0.5f);
        Play.Do("key E", "wait 0.1");

        // With every place taken by a sword, E leaves the wood active on the ground and none in
        // the container.
        Assert.True(Play.Find("Wood").activeSelf);
        Assert.Equal(0, container.ItemCount(Play.Find("Wood").GetComponent<Item>().Id));
    }

    [Fact]
    public void TheInventoryOpensInsteadOfTheToolbarAndTheSelectedItemIsHeld()
    {
        Play.Start(1);
        Play.Walk("D", 0.65f);
        Play.Do("key E", "wait 0.1", "key I");
        string open = Play.Do("show");
        Assert.Contains("Inventory", open);
        Assert.DoesNotContain("Toolbar", open);

        Play.Do("key I", "key Alpha1");
        // Alpha1 puts the sword in the right hand, active, with the melee animation set and the
        // TakeItem state on the weapons layer.
        Assert.Contains("Icon [Sword]", Play.Do("show"));
        Transform sword = Slot(0).transform;
        Assert.Equal(Player.playerHandRight.transform, sword.parent);
        Assert.True(sword.gameObject.activeSelf);
        Animator animator = Player.GetComponent<Animator>();
        Assert.Equal(GameSystem.instance.animationSets[(int)GameSystem.AnimationSetType.MeleeWeaponAnimations], animator.runtimeAnimatorController);
        Assert.True(animator.GetCurrentAnimatorStateInfo((int)AnimatorLayer.WeaponsUsage).IsName("TakeItem"));

        // Alpha0 selects the tenth toolbar place, index 9: the sword is unparented and hidden, and
        // the highlight colour moves from slot 0 to slot 9.
        Play.Do("key Alpha0");
        Assert.Null(sword.parent);
        Assert.False(sword.gameObject.activeSelf);
        Assert.Contains("InventorySlot9(Clone) (colour", Play.Do("show"));
        Assert.DoesNotContain("InventorySlot0(Clone) (colour", Play.Do("show"));
    }

    [Fact]
    public void EquippedArmorAndBootsChangeTheStatsAndOnlyTheirOwnSlotTakesThem()
    {
        Play.Start(1);
        PlayerStats stats = GameSystem.instance.playerStats;
        GameSystem.instance.inventoryContainer.AddItem(Play.NewItem("Armor"));
        GameSystem.instance.inventoryContainer.AddItem(Play.NewItem("Boots"));
        Play.Do("key I");

        // Armor dropped on the second equipment slot is refused, so the reduction stays 0.
        Play.Do("drag InventorySlot0 EquipmentSlot1");
        Assert.Equal(0f, stats.damageReduction);

        Play.Do("drag InventorySlot0 EquipmentSlot0", "drag InventorySlot1 EquipmentSlot1");
        // Armor gives a 0.25 reduction and boots raise speed from 5 to 7; dragging both back out
        // restores 0 and 5.
        Assert.Equal((0.25f, 7f), (stats.damageReduction, stats.movementSpeed));
        Assert.Contains("EquipmentSlot0\n      Icon [Armor]", Play.Do("show"));

        Play.Do("drag EquipmentSlot0 InventorySlot5", "drag EquipmentSlot1 InventorySlot6");
        Assert.Equal((0f, 5f), (stats.damageReduction, stats.movementSpeed));
    }

    [Fact]
    public void DroppingOnAnotherSlotStacksTheSameItemOrSwaps()
    {
        Play.Start(1);
        ItemsContainer container = GameSystem.instance.inventoryContainer;
        container.AddItem(Play.NewItem("Wood", 8));
        container.AddItem(Play.NewItem("Sword"));
        container.items[2] = Play.NewItem("Wood", 5);
        Play.Do("key I");

        Play.Do("drag InventorySlot2 InventorySlot0");
        // 8 and 5 wood make 13, so the target fills to 10 and 3 stay behind, with no dragged item
        // left on screen.
        Assert.Equal((10, 3), (Slot(0).itemCount, Slot(2).itemCount));
        Assert.DoesNotContain("DraggedItem", Play.Do("show"));

        Play.Do("drag InventorySlot0 InventorySlot1");
        // Different items swap, so the ids of slots 0 and 1 trade places.
        Assert.Equal((9, 1), (Slot(0).Id, Slot(1).Id));
    }

    [Fact]
    public void FoodOrAPotionHealsUpToTheMaximumAndIsUsedUp()
    {
        Play.Start(1);
        Play.Walk("A", 0.65f);
        Play.Do("key E", "wait 0.1", "key Alpha1");
        // From 10 hp, 6 damage leaves 4; one use heals to 9, the second stops at the maximum of
        // 10, and once the stack of 2 is used up the place is empty.
        GameSystem.instance.playerStats.TakeDamage(6f);

        Play.Do("click");
        Assert.Contains("PlayerHealthText \"9.0 / 10.0\"", Play.Do("show"));
        Assert.Equal(1, Slot(0).itemCount);

        Play.Do("click");
        Assert.Equal(10f, GameSystem.instance.playerStats.hp);
        Play.Do("wait 0.1");
        Assert.True(Slot(0) == null);
        Assert.DoesNotContain("HealthPotion]", Play.Do("show"));
    }
}
