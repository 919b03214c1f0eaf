/*
 * Drives scene 1 through Play's text commands and checks what gathering, placing, the campfire and
 * crafting leave in the scene, the inventory and the UI text. Each test starts the scene anew and
 * uses the helpers here to put an item in hand, pull a generated object in front of the player,
 * count scene objects by name or capture console output.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Scene 1: gathering with tools, placing, the campfire and the crafting station.
public class GatheringCraftingTests
{
    private static Player Player => GameSystem.instance.localPlayer;

    private static ItemsContainer Inventory => GameSystem.instance.inventoryContainer;

    // Takes the item lying at `keys` for `seconds` from the start into toolbar slot 1 and selects it.
    private static void TakeIntoHand(string keys, float seconds)
    {
        Play.Walk(keys, seconds);
        Play.Do("key E", "key Alpha1", "mouse 960 900", "wait 0.4");
    }

    // An object of the generated world, moved into the player's reach in front of it, at its height on the terrain.
    private static DestroyableObject InFront(Transform worldObject)
    {
        // The object ends 1.5 units ahead along the player's facing, with its own y added to the
        // player's, so a rock at y 0.3 beside a player at y 0 stays at 0.3.
        worldObject.position = Player.transform.position + Player.transform.forward * 1.5f + Vector3.up * worldObject.position.y;
        return worldObject.GetComponent<DestroyableObject>();
    }

    private static DestroyableObject TreeInFront() => InFront(Play.Find("Trees").transform.GetChild(0));

    private static int Count(string name) => Engine.SceneObjects.Count(go => go.name == name);

    /// <summary>
    /// Swaps Console.Out for a StringWriter while play runs and restores it in finally, so even a
    /// throwing command leaves the console as it was.
    /// </summary>
    private static string Logged(Action play)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            play();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void TheAxeFellsATreeThatDropsItsWood()
    {
        Play.Start(1);
        TakeIntoHand("S A", 0.5f);
        DestroyableObject tree = TreeInFront();
        int wood = Count("Wood(Clone)");

        Play.Do("click", "wait 0.6", "click", "wait 0.6");
        Assert.Equal(10f, tree.health);
        // Two hits leave 10 health; the third starts the fall, seen as a Rigidbody on the tree,
        // and the tree's position at that moment is the reference for the drop.
        Play.Do("click", "wait 0.1");
        Assert.NotNull(tree.GetComponent<Rigidbody>());
        Vector3 fell = tree.transform.position;

        Play.Do("wait 1.2");
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null on the plain
        // reference would not.
        Assert.True(tree == null);
        Assert.Equal(wood + 1, Count("Wood(Clone)"));
        // The newest wood is taken as the last match; it must lie within 2 units of where the tree
        // fell and accept interaction.
        GameObject dropped = Engine.SceneObjects.Last(go => go.name == "Wood(Clone)");
        Assert.True(Vector3.Distance(fell, dropped.transform.position) < 2f && dropped.GetComponent<InteractiveObject>().CanInteract);
    }

    [Fact]
    public void APickaxeDoesNothingToATreeAndBreaksABushThatDropsMeat()
    {
        Play.Start(1);
        TakeIntoHand("W A", 0.5f);
        DestroyableObject tree = TreeInFront();

        Play.Do("click", "wait 0.6");
        Assert.Equal(tree.maxHealth, tree.health);

        // Moved 10 units aside so the next click reaches the bush put in its place; the pickaxe
        // hit before left the tree at full health.
        tree.transform.position += Vector3.right * 10f;
        DestroyableObject bush = InFront(Play.Find("Bush(Clone)").transform);
        int meat = Count("RawMeat(Clone)");
        Play.Do("click", "wait 0.6");
        Assert.True(bush == null);
        Assert.Equal(meat + 1, Count("RawMeat(Clone)"));
    }

    [Fact]
    public void AnObjectDestroyedMostlyByEnemiesVanishesWithoutDrop()
    {
        Play.Start(1);
        DestroyableObject tree = Play.Find("Trees").transform.GetChild(0).GetComponent<DestroyableObject>();
        bool raised = false;
        tree.onDestroyByEnemiesEvent += () => raised = true;
        int wood = Count("Wood(Clone)");

        tree.TakeDamage(25f, false);
        tree.TakeDamage(10f, true);
        Play.Do("wait 2");

        Assert.True(raised && tree == null);
        Assert.Equal(wood, Count("Wood(Clone)"));
    }

    [Fact]
    public void ThePickaxeBreaksARockThatDropsItselfAsAPickableStoneAndIsWholeAgain()
    {
        Play.Start(1);
        TakeIntoHand("W A", 0.5f);
        DestroyableObject rock = InFront(Play.Find("Rock(Clone)").transform);

        Play.Do("click", "wait 0.6");
        Assert.Equal(10f, rock.health);
        Play.Do("click", "wait 0.1");

        // The third hit breaks the rock, which stays active as a pickable item and is back at full
        // health.
        Assert.True(rock.GetComponent<Item>().canPickUp && rock.gameObject.activeSelf);
        Assert.Equal(rock.maxHealth, rock.health);
    }

    [Fact]
    public void APlaceableItemPreviewsWithinRangeTurnsWithTheWheelAndIsPlaced()
    {
        Play.Start(1);
        Player.inventory.AddItem(Play.NewItem("Campfire", 2));
        // With the mouse in the far corner, the preview is expected exactly 7 units from the
        // player on the ground plane.
        Play.Do("key Alpha1", "mouse 1900 100", "wait 0.1");
        Transform preview = Play.Find("Campfire(Clone)(Clone)").transform;
        Vector3 toPreview = preview.position - Player.transform.position;
        Assert.Equal(7f, new Vector2(toPreview.x, toPreview.z).magnitude, 2);

        // Two wheel steps turn it to 30 degrees; the click places it and the stack of 2 drops to
        // 1, and switching slots afterwards must not bring a second preview.
        Play.Do("scroll 2", "mouse 960 600", "click");
        Assert.Equal(30f, preview.eulerAngles.y, 2);
        Assert.Equal(1, Inventory.items[0].itemCount);
        Assert.Equal(PlaceableItem.PlaceableItemState.Placed, preview.GetComponent<PlaceableItem>().state);

        Play.Do("key Alpha2");
        Assert.Equal(1, Count("Campfire(Clone)(Clone)"));
    }

    [Fact]
    public void ACampfireFromTheGroundPlacedBurnsFuelInItsFireAndCooks()
    {
        Play.Start(1);
        Player.inventory.AddItem(Play.NewItem("Wood", 4));
        Player.inventory.AddItem(Play.NewItem("RawMeat", 1));
        Play.Walk("S A", 1f);
        // E picks up the campfire lying there into slot 3, after the wood and meat; the click
        // places it and, with slot 4 selected, E opens its panel.
        Play.Do("key E", "key Alpha3", "mouse 1000 580", "wait 0.1", "click", "key Alpha4", "key E");
        Assert.Contains("FuelText \"0 / 10\"", Play.Do("show"));
        Assert.Contains("(particles off)", Play.Do("tree 2"));

        Play.Do("drag InventorySlot0 FuelSlot0", "drag InventorySlot1 CookSlot0", "wait 0.5");
        string fire = Play.Do("show");
        Assert.Contains("FuelText \"9 / 10\"", fire);
        // Show prints an indented tree, so this checks for a Wood icon directly under FuelSlot0
        // before FuelSlot1 begins.
        Assert.Contains("FuelSlot0\n        Icon [Wood]\n      FuelSlot1", fire);
        // Reads N out of "(particles N/s)"; invariant culture parses the decimal point the same on
        // every machine.
        string rate = Regex.Match(Play.Do("tree 2"), @"\(particles (\S+)/s\)").Groups[1].Value;
        Assert.InRange(float.Parse(rate, CultureInfo.InvariantCulture), 8f, 9f);

        Play.Do("key E");
        string closed = Play.Do("show");
        Assert.DoesNotContain("CampfireUI", closed);
        // Names with "(Clone)" are stripped, so only a plain InventorySlot0, as in the campfire
        // panel, is looked for.
        Assert.DoesNotContain("InventorySlot0", closed.Replace("InventorySlot0(Clone)", ""));

        Play.Do("wait 2", "key E");
        Assert.Contains("CookedSlot0\n        Icon [CookedMeat]", Play.Do("show"));
        // The meat cooks with the panel closed; after 20 more seconds the particles are expected
        // off.
        Play.Do("key E", "wait 20");
        Assert.Contains("(particles off)", Play.Do("tree 2"));
    }

    [Fact]
    public void AFullCookedPlaceStopsTheCooking()
    {
        Play.Start(1);
        Campfire campfire = UnityEngine.Object.Instantiate(Play.Find("Campfire")).GetComponent<Campfire>();
        // Both cooked places hold swords, so there is no room for cooked meat and the raw meat
        // must still be there after 3 seconds of burning fuel.
        campfire.containerCooked.items[0] = Play.NewItem("Sword");
        campfire.containerCooked.items[1] = Play.NewItem("Sword");
        campfire.containerFuelToAdd.AddItem(Play.NewItem("Wood", 5), false);
        campfire.containerToCook.AddItem(Play.NewItem("RawMeat", 1), false);

        Play.Do("wait 3");

        Assert.Equal(1, campfire.containerToCook.items[0].itemCount);
    }

    [Fact]
    public void CraftingTakesTheMaterialsAndGivesTheResult()
    {
        Play.Start(1);
        Play.Walk("W D", 0.5f);
        Play.Do("key E", "key C");
        // The walk picks up the ground wood, 5 of the 3 needed; one craft leaves 2 of 3 and a
        // campfire, and a second press is refused in the console.
        Assert.Contains("MaterialAmount \"5/3\"", Play.Do("show"));

        Play.Do("press CraftButton1");
        string screen = Play.Do("show");
        Assert.Contains("MaterialAmount \"2/3\"", screen);
        Assert.Contains("Icon [Campfire]", screen);
        Assert.Contains("Not enough materials", Logged(() => Play.Do("press CraftButton1")));

        Play.Do("key C");
        Assert.DoesNotContain("CraftingPanel", Play.Do("show"));
    }

    [Fact]
    public void CraftingNeedsRoomForTheResult()
    {
        Play.Start(1);
        Inventory.AddItem(Play.NewItem("Wood", 3));
        // Starts at 1 because slot 0 holds the wood; swords fill every other place, so the result
        // has no room and all 3 wood stay.
        for (int i = 1; i < Inventory.items.Length; i++)
        {
            Inventory.AddItem(Play.NewItem("Sword"));
        }
        Play.Do("key C");

        Assert.Contains("No space in inventry", Logged(() => Play.Do("press CraftButton1")));
        Assert.Equal(3, Inventory.items[0].itemCount);
    }
}
