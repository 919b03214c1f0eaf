/*
 * Builds the map, the main building, the zombies and the wave spawner, and stores worldGenerator,
 * mainBuilding and spawner for the UI build that follows. BuildMainBuilding runs first because
 * BuildMap parents both safe-space spheres to the building. BuildMap sets the generator's
 * properties before it makes the rock and bush, whose GroundBox reads yMaxFlatTerrain. Drops come
 * from woodPrefab and rawFoodPrefab, which the player-side build fills beforehand. Both zombie
 * prefabs share one animator controller and differ only in goToMiddle: the generator spawns the
 * plain one and the spawner sends out the wave one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

// Scene 1, the world: the main building, the generated map with what grows and lies on it, the zombies and the wave spawner.
public static partial class GameScene
{
    /// <summary>
    /// Both stay null until BuildSystem assigns them, and everything that reads them here runs
    /// after it.
    /// </summary>
    private static GameObject woodPrefab;
    private static GameObject rawFoodPrefab;

    static void BuildWorld()
    {
        BuildMainBuilding();
        BuildMap();
        RuntimeAnimatorController zombieController = ZombieController();
        GameObject zombie = MakeZombie("Zombie", false, zombieController);
        GameObject waveZombie = MakeZombie("WaveZombie", true, zombieController);
        // Plain zombies are scattered by the generator at 0.002 per field, while only the
        // goToMiddle variant goes to the spawner.
        worldGenerator.enemiesToSpawn = new List<WorldGenerator.ObjectsToSpawnProperties> { Spawn(zombie, 0.002f) };
        BuildSpawner(waveZombie);
    }

    private static void BuildMainBuilding()
    {
        var building = new GameObject("MainBuilding");
        mainBuilding = building.AddComponent<DestroyableObject>();
        mainBuilding.destroyableType = DestroyableObject.DestroyableType.OnlyEnemy;
        mainBuilding.canEnemiesDestroy = true;
        mainBuilding.maxHealth = 50f;
        mainBuilding.health = 50f;
        // The 3-unit box is centred 1.5 up, so it covers y 0 to 3 above the building's origin.
        Box(building, new Vector3(3f, 3f, 3f));
    }

    private static void BuildMap()
    {
        var world = new GameObject("World");
        worldGenerator = world.AddComponent<WorldGenerator>();
        world.AddComponent<NavMeshSurface>();
        worldGenerator.seed = 12345;
        worldGenerator.chunkSize = 10;
        worldGenerator.properties = new WorldGenerator.GeneratorProperties
        {
            mapSize = 50,
            tileSize = 1f,
            enableMountains = true,
            yMaxMountain = 4f,
            yMaxFlatTerrain = 0.5f,
            tileMaxOffset = 0.2f,
        };
        worldGenerator.flatNoiseProparties = Noise(20f);
        worldGenerator.mountainsNoiseProparties = Noise(20f);
        // Keyframes default to flat tangents, so inputs from 0 to 0.6 map to 0 and the curve then
        // rises to 1 at input 1.
        worldGenerator.terrainCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.6f, 0f), new Keyframe(1f, 1f));
        worldGenerator.minSpaceBetweenBiome = 5;
        worldGenerator.numbOfBiomeStartPoints = 4;
        worldGenerator.terrainMaterial = new Material();
        // Both safe-space spheres hang under mainBuilding, so BuildMainBuilding must run before
        // this; their radii are 8 and 14.
        worldGenerator.spawnSafeSpaceFromObjects = SafeSpace("SafeSpaceFromObjects", 8f);
        worldGenerator.spawnSafeSpaceFromMonster = SafeSpace("SafeSpaceFromMonsters", 14f);

        // One tree parent prefab, with its Axe damage, wood drop and fall, is shared by both
        // biomes' trees.
        GameObject treeParent = MakeTreeParent();
        worldGenerator.biomes = new[]
        {
            Biome("Forest", new Color32(34, 139, 34, 255), Tree(treeParent, TreeLeavesShape.Round, new Color32(40, 120, 40, 255)), MakeRock()),
            Biome("Plains", new Color32(154, 205, 50, 255), Tree(treeParent, TreeLeavesShape.Tear, new Color32(120, 170, 40, 255)), MakeBush()),
        };
        worldGenerator.objectsToSpawnOnAllBiomes = new List<WorldGenerator.ObjectsToSpawnProperties>();
        // Wood is added to every biome only when BuildSystem has set woodPrefab; otherwise no
        // ground wood spawns.
        if (woodPrefab)
        {
            worldGenerator.objectsToSpawnOnAllBiomes.Add(Spawn(woodPrefab, 0.005f));
        }
    }

    private static WorldGenerator.NoiseProperties Noise(float scale)
    {
        return new WorldGenerator.NoiseProperties { noiseScale = scale, numbOfOctaves = 3, persistance = 0.5f, lacunarity = 2f };
    }

    private static SphereCollider SafeSpace(string name, float radius)
    {
        var area = new GameObject(name);
        area.transform.SetParent(mainBuilding.transform, false);
        var sphere = area.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = true;
        // The sphere is added as a disabled trigger.
        sphere.enabled = false;
        return sphere;
    }

    private static WorldGenerator.Biome Biome(string name, Color32 color, TreeProperties tree, GameObject biomeObject)
    {
        // Each biome gets one tree kind at 0.02 per field with two unique variants, plus one extra
        // object at 0.01 per field.
        return new WorldGenerator.Biome
        {
            biomeName = name,
            color = color,
            sizePriority = 1,
            biomeTrees = new List<WorldGenerator.Biome.BiomeTreeProperties>
            {
                new WorldGenerator.Biome.BiomeTreeProperties { treeProperties = tree, treesPerOneField = 0.02f, numbOfUniqueTrees = 2 },
            },
            biomeObjects = new List<WorldGenerator.ObjectsToSpawnProperties> { Spawn(biomeObject, 0.01f) },
        };
    }

    private static WorldGenerator.ObjectsToSpawnProperties Spawn(GameObject prefab, float perField)
    {
        return new WorldGenerator.ObjectsToSpawnProperties { gameObjectToPlace = prefab, objectsPerOneField = perField };
    }

    private static TreeProperties Tree(GameObject treeParent, TreeLeavesShape leaves, Color32 leavesColor)
    {
        var tree = ScriptableObject.CreateInstance<TreeProperties>();
        // The name comes from the enum value, for example Round gives "RoundTree".
        tree.name = leaves + "Tree";
        tree.treeObjectAsParent = treeParent;
        tree.branchPolygon = 5;
        tree.trunkParts = 4;
        tree.beginBranchesAtPart = 2;
        tree.endBranchesAtPart = 3;
        tree.branchParts = 2;
        tree.numbOfBranchesMin = 1;
        tree.numbOfBranchesMax = 2;
        tree.treeLeavesShape = leaves;
        tree.leavesRadiusMin = 0.8f;
        tree.leavesRadiusMax = 1f;
        tree.colorLeaves = leavesColor;
        tree.colorBranch = new Color32(101, 67, 33, 255);
        return tree;
    }

    private static GameObject MakeTreeParent()
    {
        var tree = new GameObject("TreeParent");
        DestroyableObject destroyable = Destroyable(tree, DestroyableObject.DestroyableType.Axe, 30f);
        destroyable.objectToDrop = woodPrefab;
        destroyable.amountOfItemToDrop = 1;
        tree.AddComponent<TreeFall>().fallingTime = 1f;
        tree.AddComponent<NavMeshObstacle>();
        return Engine.MakePrefab(tree);
    }

    private static GameObject MakeRock()
    {
        var rock = new GameObject("Rock");
        // A rock drops itself when destroyed, and its stone Item, id 20, has pickup and
        // interaction turned off.
        Destroyable(rock, DestroyableObject.DestroyableType.Pickaxe, 20f).dropSelfOnDestroy = true;
        var stone = rock.AddComponent<Item>();
        stone.Id = 20;
        stone.ItemCountMax = 10;
        stone.Icon = Sprite.Blank("Stone");
        stone.canPickUp = false;
        rock.GetComponent<InteractiveObject>().CanInteract = false;
        GroundBox(rock, new Vector3(1f, 0.8f, 1f));
        return Engine.MakePrefab(rock);
    }

    private static GameObject MakeBush()
    {
        var bush = new GameObject("Bush");
        // Bushes are Any type with 10 health and drop the raw meat prefab.
        Destroyable(bush, DestroyableObject.DestroyableType.Any, 10f).objectToDrop = rawFoodPrefab;
        GroundBox(bush, new Vector3(1f, 1f, 1f));
        return Engine.MakePrefab(bush);
    }

    private static DestroyableObject Destroyable(GameObject go, DestroyableObject.DestroyableType type, float health)
    {
        var destroyable = go.AddComponent<DestroyableObject>();
        destroyable.destroyableType = type;
        destroyable.maxHealth = health;
        destroyable.health = health;
        return destroyable;
    }

    /// <summary>
    /// The centre is raised by half the height, so a 1.8-high box runs from y 0 to 1.8.
    /// </summary>
    private static BoxCollider Box(GameObject go, Vector3 size) => Box(go, size, new Vector3(0f, size.y / 2f, 0f), false);

    // What stands on the flat terrain (up to yMaxFlatTerrain high) reaches down to the ground that the player walks on.
    private static BoxCollider GroundBox(GameObject go, Vector3 size)
    {
        float below = worldGenerator.properties.yMaxFlatTerrain;
        // For the rock, size 0.8 and below 0.5 give height 1.3 centred at 0.15, so the box spans y
        // -0.5 to 0.8: the top stays at size.y and the bottom drops by yMaxFlatTerrain.
        return Box(go, size + Vector3.up * below, new Vector3(0f, (size.y - below) / 2f, 0f), false);
    }

    private static RuntimeAnimatorController ZombieController()
    {
        var controller = new RuntimeAnimatorController { name = "ZombieController" };
        controller.AddState(0, "Walk", 1f, true, true);
        // The attack state carries a ZombieAttackStateController and fires ZombieApplyAttack
        // halfway through its 1-second length.
        controller.AddState(0, "Attack", 1f)
            .AddBehaviour(ScriptableObject.CreateInstance<ZombieAttackStateController>())
            .AddEvent(0.5f, "ZombieApplyAttack");
        controller.AddState(0, "Death", 1f, false, true);
        return controller;
    }

    private static GameObject MakeZombie(string name, bool goToMiddle, RuntimeAnimatorController controller)
    {
        var zombie = new GameObject(name);
        zombie.AddComponent<Zombie>().damage = 2f;
        var stats = zombie.AddComponent<UnitStats>();
        stats.hp = 3f;
        stats.maxHp = 3f;
        stats.movementSpeed = 2f;
        stats.isPlayer = false;
        var agent = zombie.AddComponent<NavMeshAgent>();
        // The agent's speed equals the 2 set as movementSpeed in UnitStats.
        agent.speed = 2f;
        agent.stoppingDistance = 0.8f;
        var movement = zombie.AddComponent<ZombieMovementController>();
        // The values step up: the agent's stoppingDistance is 0.8, attackMeleeRange 1.2,
        // attackMeleeApplyDamageRange 1.8, focusOnTargetRange 6 and lostFocusOnTargetRange 9.
        movement.focusOnTargetRange = 6f;
        movement.lostFocusOnTargetRange = 9f;
        movement.attackMeleeRange = 1.2f;
        movement.attackMeleeApplyDamageRange = 1.8f;
        movement.goToMiddle = goToMiddle;
        var body = zombie.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.isKinematic = true;
        Box(zombie, new Vector3(0.8f, 1.8f, 0.8f));
        zombie.AddComponent<NavMeshObstacle>();
        zombie.AddComponent<Animator>().runtimeAnimatorController = controller;

        var look = new GameObject("Body");
        look.transform.SetParent(zombie.transform, false);
        look.transform.localPosition = new Vector3(0f, 0.9f, 0f);
        var renderer = look.AddComponent<MeshRenderer>();
        // Each zombie prefab builds its own new material; both variants end up the same green.
        renderer.sharedMaterial = new Material { color = new Color(0.35f, 0.55f, 0.3f) };
        // DisableZombieWhenTooFar gets the body's renderer to act on, with a distance of 20.
        var sleep = zombie.AddComponent<DisableZombieWhenTooFar>();
        sleep.disableDistance = 20f;
        sleep.zombieRenderer = renderer;
        return Engine.MakePrefab(zombie);
    }

    private static void BuildSpawner(GameObject waveZombie)
    {
        new GameObject("CurrentWaveController").AddComponent<CurrentWaveController>();
        var go = new GameObject("Spawner");
        spawner = go.AddComponent<Spawner>();
        spawner.worldGenerator = worldGenerator;
        spawner.numbOfWaves = 3;
        spawner.numbOfZombiesFirstWave = 2;
        spawner.zombiesIncrement = 1;
        spawner.zombieLimit = 3;
        spawner.zombieToSpawn = waveZombie;
        spawner.timeToFirstWave = 5f;
        spawner.timeBetweenWavesSeconds = 5f;
        spawner.timeBetweenZombieSpawn = 0.2f;
        spawner.maxWaveTime = 20f;

        var platforms = go.GetComponent<SpawnerPlatformsSetup>();
        platforms.worldGenerator = worldGenerator;
        platforms.spawningPlatforms = new[]
        {
            MakePlatform(Direction.N, Vector3.forward),
            MakePlatform(Direction.E, Vector3.right),
            MakePlatform(Direction.S, Vector3.back),
            MakePlatform(Direction.W, Vector3.left),
        };
    }

    /// <summary>
    /// The link runs from the platform's origin to 3 units back against outward, so the north
    /// platform links to (0, 0, -3).
    /// </summary>
    private static SpawningPlatform MakePlatform(Direction direction, Vector3 outward)
    {
        var go = new GameObject("SpawningPlatform" + direction);
        var platform = go.AddComponent<SpawningPlatform>();
        platform.direction = direction;
        var floor = new GameObject("Floor");
        floor.transform.SetParent(go.transform, false);
        floor.AddComponent<MeshRenderer>().sharedMaterial = new Material { color = new Color(0.4f, 0.3f, 0.3f) };
        platform.floor = floor;
        platform.navMeshLink = go.AddComponent<NavMeshLink>();
        platform.navMeshLink.startPoint = Vector3.zero;
        platform.navMeshLink.endPoint = -outward * 3f;
        platform.navMeshLink.width = 2f;
        Engine.MakePrefab(go);
        return platform;
    }
}
