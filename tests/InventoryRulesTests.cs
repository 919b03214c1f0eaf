/*
 * Each test gets the inventory by restarting scene 1 through Container, then calls the container
 * or stats directly instead of playing commands.
 */
using UnityEngine;
using Xunit;

// The rules of the player's items container and stats, on the game scene's own player.
public class InventoryRulesTests
{
    private static ItemsContainer Container()
    {
        Play.Start(1);
        return GameSystem.instance.inventoryContainer;
    }

    [Fact]
    public void ItemsStackByIdUpToTheMaxThenTakeANewPlace()
    {
        ItemsContainer container = Container();
        container.AddItem(Play.NewItem("Wood", 6));
        // Two stacks of 6 wood fill the first place to the maximum of 10 and put the other 2 in
        // the next place; ItemCount adds both.
        container.AddItem(Play.NewItem("Wood", 6));

        Assert.Equal(10, container.items[0].itemCount);
        Assert.Equal(2, container.items[1].itemCount);
        Assert.Equal(12, container.ItemCount(container.items[0].Id));
    }

    [Fact]
    public void AFullContainerRefusesAnItemAndLeavesItWhereItIs()
    {
        ItemsContainer container = Container();
        for (int i = 0; i < container.items.Length; i++)
        {
            Assert.True(container.AddItem(Play.NewItem("Sword")));
        }
        Item potion = Play.NewItem("HealthPotion");

        Assert.False(container.AddItem(potion));
        Assert.True(potion.gameObject.activeSelf);
        Assert.DoesNotContain(potion, container.items);
    }

    [Fact]
    public void RemovingTakesAcrossStacksAndEmptiesTheirPlaces()
    {
        ItemsContainer container = Container();
        container.AddItem(Play.NewItem("Wood", 10));
        container.AddItem(Play.NewItem("Wood", 3));
        int wood = container.items[0].Id;

        // Taking 11 from 10 and 3 empties the first place and leaves 2; the engine step lets a
        // frame pass before the emptied place is checked.
        container.RemoveItem(wood, 11);
        Engine.Step();

        Assert.Equal(2, container.ItemCount(wood));
        Assert.True(container.items[0] == null);
        Assert.Equal(2, container.items[1].itemCount);
    }

    [Fact]
    public void ArmorReducesDamageAndDeathIsRaisedOnce()
    {
        Container();
        PlayerStats stats = GameSystem.instance.playerStats;
        int deaths = 0;
        stats.onDeathEvent += () => deaths++;
        stats.damageReduction = 0.5f;

        // With half the damage blocked, 4 damage takes 2 of the 10 hp; the second lethal hit must
        // neither push hp below 0 nor raise death again.
        stats.TakeDamage(4f);
        Assert.Equal(8f, stats.hp);

        stats.TakeDamage(100f);
        stats.TakeDamage(100f);
        Assert.Equal(0f, stats.hp);
        Assert.Equal(1, deaths);
    }
}
