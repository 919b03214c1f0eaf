using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Scene 1: weapons, zombies, waves, the HUD and the end of the game.
public class CombatWavesTests
{
    private static Player Player => GameSystem.instance.localPlayer;

    private static PlayerStats Stats => GameSystem.instance.playerStats;

    private static Spawner Spawner => Play.Find<Spawner>("Spawner");

    private static List<GameObject> All(string name) => Engine.SceneObjects.Where(go => go.name == name).ToList();

    // A zombie of the world, walked over to stand `distance` in front of the player.
    private static UnitStats ZombieInFront(float distance)
    {
        // The first zombie in the scene is reused, so later calls move that same one.
        GameObject zombie = All("Zombie(Clone)")[0];
        zombie.GetComponent<NavMeshAgent>().Warp(Player.transform.position + Player.transform.forward * distance);
        return zombie.GetComponent<UnitStats>();
    }

    // Selects the item as the only weapon: the player's SpawnProjectile, which shoots on every click, is switched off.
    private static void Hold(string item)
    {
        Player.GetComponent<SpawnProjectile>().enabled = false;
        Player.inventory.AddItem(Play.NewItem(item));
        Play.Do("key Alpha1", "mouse 960 900", "wait 0.4");
    }

    [Fact]
    public void TheSwordHurtsAZombieOnlyDuringItsAttackAndOncePerCooldown()
    {
        Play.Start(1);
        Hold("Sword");
        UnitStats zombie = ZombieInFront(1f);
        Play.Do("wait 0.1");
        Assert.Equal(3f, zombie.hp);

        Play.Do("click", "wait 0.2");
        // One click takes one point off the zombie: 3 becomes 2.
        Assert.Equal(2f, zombie.hp);
        // Stepping out of the blade and back in does not cut the cooldown short.
        ZombieInFront(6f);
        Play.Do("wait 0.04");
        ZombieInFront(1f);
        Play.Do("wait 0.2");
        Assert.Equal(2f, zombie.hp);
        // A further second with no click still leaves 2, so the blade hurts only while a swing is
        // running.
        Play.Do("wait 1");
        Assert.Equal(2f, zombie.hp);

        Play.Do("click", "wait 0.2");
        Assert.Equal(1f, zombie.hp);
    }

    [Fact]
    public void TheBowShootsAnArrowAtThePointerThatHurtsTheZombieAndMovesItsString()
    {
        Play.Start(1);
        Hold("Bow");
        UnitStats zombie = ZombieInFront(4f);
        Play.Do("wait 0.7");
        Transform bowString = GameSystem.instance.inventoryContainer.items[0].GetComponent<BowController>().bowStringObject.transform;
        Vector3 strung = bowString.localPosition;

        Play.Do("click", "wait 0.2");
        // While the bow is drawn, the string sits at the right hand in world space.
        Assert.Equal(Player.playerHandRight.transform.position, bowString.position);
        Play.Do("wait 0.4");

        // The arrow takes one point off the zombie (3 to 2), and the player stays at 10.
        Assert.Equal(2f, zombie.hp);
        Assert.Equal(10f, Stats.hp);
        Play.Do("wait 1.5");
        Assert.Empty(All("Arrow(Clone)"));
        // After 1.5 s the arrow is gone and the string is back at the pose it had before the shot.
        Assert.Equal(strung, bowString.localPosition);
    }

    [Fact]
    public void SpawnProjectileShootsAtItsSpeedWhileTheButtonIsHeld()
    {
        Play.Start(1);
        // Arrows are gathered into a set every frame, because an arrow may be destroyed before the
        // loop ends and a count taken only at the end would miss it.
        var arrows = new HashSet<GameObject>();
        Play.Do("mouse 960 900", "hold Mouse0");
        for (int frame = 0; frame < 125; frame++)
        {
            Engine.Step();
            arrows.UnionWith(All("Arrow(Clone)"));
        }
        Play.Do("release Mouse0", "wait 1");

        Assert.Equal(3, arrows.Count);
        Assert.Equal(10f, Stats.hp);
    }

    [Fact]
    public void AZombieChasesBitesThroughArmorDiesAndIsRemoved()
    {
        Play.Start(1);
        ((ArmorItem)Play.NewItem("Armor")).OnEquip();
        UnitStats zombie = ZombieInFront(4f);
        float start = Vector3.Distance(zombie.transform.position, Player.transform.position);
        Play.Do("wait 0.5");
        Assert.True(Vector3.Distance(zombie.transform.position, Player.transform.position) < start);

        Play.Do("wait 2");
        // In 2.5 s of biting through the armor, the player loses 1.5 of 10.
        Assert.Equal(8.5f, Stats.hp);

        // 3 is the zombie's full health, so this one call kills it.
        zombie.TakeDamage(3f);
        Play.Do("wait 0.1");
        Assert.False(zombie.GetComponent<Collider>().enabled);
        Play.Do("wait 2.5");
        // == is used rather than Assert.Null so that a destroyed object counts as null, as with
        // Unity objects.
        Assert.True(zombie == null);
    }

    [Fact]
    public void AZombieOnRaisedGroundAttacksTheBuildingInFront()
    {
        Play.Start(1);
        Player.transform.position = new Vector3(8f, 0f, -8f);
        DestroyableObject building = Play.Find<DestroyableObject>("MainBuilding");
        GameObject zombie = All("Zombie(Clone)")[0];
        zombie.GetComponent<NavMeshAgent>().Warp(new Vector3(0f, 1f, -2.5f));
        zombie.transform.rotation = Quaternion.identity;

        Play.Do("wait 1.5");

        Assert.True(building.health < building.maxHealth);
    }

    [Fact]
    public void AZombieFarFromEveryPlayerSleepsAndWakesWhenOneComesNear()
    {
        Play.Start(1);
        Play.Do("wait 0.1");
        // A zombie more than 20 away must be asleep; once the player is 10 away, it wakes.
        GameObject zombie = All("Zombie(Clone)").First(z => Vector3.Distance(z.transform.position, Player.transform.position) > 20f);
        Assert.False(zombie.GetComponent<Animator>().enabled || zombie.GetComponent<Collider>().enabled || zombie.GetComponent<ZombieMovementController>().enabled);

        Player.transform.position = zombie.transform.position + new Vector3(10f, 0f, 0f);
        Play.Do("wait 0.1");

        Assert.True(zombie.GetComponent<Animator>().enabled && zombie.GetComponent<Collider>().enabled && zombie.GetComponent<ZombieMovementController>().enabled);
    }

    [Fact]
    public void WavesCountDownComeFromAPlatformGrowAndAreCounted()
    {
        Play.Start(1);
        // The countdown starts at 5.0 s, so the 5.5 s wait lets the first wave begin.
        Assert.Contains("WaveInfoText \"Next wave in: 5.0\"", Play.Do("show"));
        Play.Do("wait 5.5");
        string screen = Play.Do("show");
        Assert.Contains("\"Enemies are comming!\"", screen);
        Assert.Contains("\"Wave: 1/3\"", screen);
        List<GameObject> wave = All("WaveZombie(Clone)");
        Assert.Equal(2, wave.Count);
        Vector3 middle = wave.Select(z => z.transform.position).Aggregate((a, b) => a + b) / 2f;
        // The two zombies' midpoint lies more than 15 from the origin horizontally, so they spawn
        // away from the centre.
        Assert.True(new Vector2(middle.x, middle.z).magnitude > 15f);

        float far = wave[0].transform.position.magnitude;
        Play.Do("wait 1");
        // Distance from the origin falls by more than 1 in a second, so they walk inward.
        Assert.True(wave[0].transform.position.magnitude < far - 1f);
        wave.ForEach(z => z.GetComponent<UnitStats>().TakeDamage(3f));
        Play.Do("wait 6");
        // Killing the 2 makes the next wave come after its 5 s countdown, with 3 zombies.
        Assert.Equal(3, All("WaveZombie(Clone)").Count);
        Assert.Contains("\"Wave: 2/3\"", Play.Do("show"));
    }

    [Fact]
    public void AWaveEndsByTimeAndItsSizeStaysWithinTheLimit()
    {
        Play.Start(1);
        // Zero damage keeps the player alive through a wave that nobody kills.
        Spawner.zombieLimit = 2;
        Spawner.zombieToSpawn.GetComponent<Zombie>().damage = 0f;
        Play.Do("wait 5.5");
        Assert.Equal(2, All("WaveZombie(Clone)").Count);

        Play.Do("wait 20");
        // With no kills, the first wave ends by time alone within 20 s.
        Assert.Equal(2, Spawner.currWave);
        Play.Do("wait 5.5");
        string screen = Play.Do("show");
        Assert.Contains("\"Wave: 2/3\"", screen);
        Assert.Contains("\"Enemies are comming!\"", screen);
        // 4 = the first wave's 2 survivors plus a second wave capped at 2 instead of 3.
        Assert.Equal(4, All("WaveZombie(Clone)").Count);
    }

    [Fact]
    public void TheHudFollowsThePlayersAndTheMainBuildingsHealth()
    {
        Play.Start(1);
        Stats.TakeDamage(2f);
        Play.Find<DestroyableObject>("MainBuilding").TakeDamage(5f, false);
        Play.Do("wait 0.1");

        string screen = Play.Do("show");
        Assert.Contains("PlayerHealthText \"8.0 / 10.0\"", screen);
        // Width is the health fraction: 8/10 gives 0.8, and for the building 45/50 gives 0.9.
        Assert.Contains("PlayerHealthBar (colour 1,0,0) (width 0.8)", screen);
        Assert.Contains("MainBuildingHealthText \"45.0 / 50.0\"", screen);
        Assert.Contains("MainBuildingHealthBar (colour 1,0,0) (width 0.9)", screen);
    }

    [Theory]
    [InlineData("player", "You died")]
    [InlineData("building", "The Main Building has Fallen")]
    [InlineData("waves", "You win!")]
    public void TheEndOfTheGameShowsItsPanelStopsTimeAndLeadsBackToTheMenuAndANewGame(string end, string text)
    {
        Play.Start(1);
        if (end == "player") Stats.TakeDamage(100f);
        if (end == "building") Play.Find<DestroyableObject>("MainBuilding").TakeDamage(100f, false);
        // Placing the counter on the last wave and reporting one wave-zombie death ends the final
        // wave.
        if (end == "waves") Spawner.currWave = Spawner.numbOfWaves;
        if (end == "waves") CurrentWaveController.Instance.OnWaveZombieDeath();
        Play.Do("wait 0.1");

        Assert.Contains($"GameResultText \"{text}\"", Play.Do("show"));
        Assert.Equal(0f, Time.timeScale);

        Play.Do("press BackToMainMenuButton", "wait 0.1");
        Assert.Contains("PlayButton", Play.Do("show"));
        Assert.Equal(1f, Time.timeScale);

        // A fresh game after the menu must run again: waves advance and death still ends it.
        Play.Do("scene 1", "wait 5.5");
        All("WaveZombie(Clone)").ForEach(z => z.GetComponent<UnitStats>().TakeDamage(3f));
        Play.Do("wait 6");
        Assert.Contains("\"Wave: 2/3\"", Play.Do("show"));
        Stats.TakeDamage(100f);
        Play.Do("wait 0.1");
        Assert.Contains("GameResultText \"You died\"", Play.Do("show"));
    }

    [Fact]
    public void SingletonsAreTheScenesOrMadeOnDemandAndTheSpriteFacesTheCamera()
    {
        Play.Start(1);
        Assert.Same(Play.Find<CurrentWaveController>("CurrentWaveController"), CurrentWaveController.Instance);
        ItemsDatabase database = ItemsDatabase.instance;
        Play.Do("scene 0");
        // Scene 0 has no controller, so Instance makes one on demand, and a second call reuses it.
        Assert.Empty(All("CurrentWaveController"));
        CurrentWaveController waves = CurrentWaveController.Instance;
        Assert.Same(waves, CurrentWaveController.Instance);
        Assert.Single(All("CurrentWaveController"));

        Play.Do("scene 1", "wait 0.1");
        // The database survives the scene reload without being duplicated.
        Assert.Same(database, ItemsDatabase.instance);
        Assert.Single(All("ItemsDatabase"));

        Transform sprite = Play.Find("PotionSprite").transform;
        Assert.Equal("HealthPotion", sprite.GetComponent<SpriteRenderer>().sprite.name);
        // The sprite's forward stays within 1 degree of the line from the camera.
        Assert.True(Vector3.Angle(sprite.forward, sprite.position - Camera.main.transform.position) < 1f);
    }
}
