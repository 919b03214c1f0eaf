/*
 * Builds the game scene's items, game system, camera, player and interface from code, in the order
 * Build calls them. BuildSystem makes the eleven item prefabs, the arrow and four animation sets,
 * registers the items in a database, and fills woodPrefab and rawFoodPrefab for the world build
 * that follows. BuildCamera has to come before BuildPlayer, which links the player to the camera's
 * controller and the game system. BuildUi then reads the player's Inventory and
 * InteractiveObjController and the mainBuilding and spawner made by the world build. The helpers
 * ItemPrefab, Box, ChildAt and Container hold the component setup that these steps repeat.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AnimationSet = GameSystem.AnimationSetType;
using Hand = PlaceInHandWhenSelected.Hand;

// Scene 1, the player's side: item prefabs, game system, camera, player, UI and the starter items.
public static partial class GameScene
{
    /// <summary>
    /// Item prefabs that BuildSystem builds once and later steps reuse: starter items are cloned
    /// from them, recipes name them as results and materials, and woodItem and rawMeatItem become
    /// drops in the world build.
    /// </summary>
    private static Item woodItem, rawMeatItem, cookedMeatItem, potionItem, armorItem, bootsItem;
    private static Item axeItem, pickaxeItem, swordItem, bowItem, campfireItem;
    /// <summary>
    /// One arrow prefab, given both to the bow's RangeWeaponItem and to the player's
    /// SpawnProjectile.
    /// </summary>
    private static GameObject arrowPrefab;

    static void BuildSystem()
    {
        // Ids run 1 to 11 across the eleven items, and the rock in the world build uses 20, so no
        // two clash; the third argument is the stack limit and any ItemType values go into
        // itemTypes.
        woodItem = ItemPrefab<Item>("Wood", 1, 10, ItemType.Fuel);
        woodItem.gameObject.AddComponent<Fuel>().value = 3;
        // Cooked meat is built before raw meat because raw meat's Cookable takes it as cookResult;
        // swapping the two would leave cookResult null.
        cookedMeatItem = ItemPrefab<Item>("CookedMeat", 3, 5, ItemType.Food);
        cookedMeatItem.gameObject.AddComponent<FoodItem>().healValue = 3f;
        rawMeatItem = ItemPrefab<Item>("RawMeat", 2, 5, ItemType.Cookable);
        var cookable = rawMeatItem.gameObject.AddComponent<Cookable>();
        cookable.cookTime = 2f;
        cookable.cookResult = cookedMeatItem;

        potionItem = ItemPrefab<Item>("HealthPotion", 4, 3);
        potionItem.gameObject.AddComponent<HealthPotion>().healValue = 5f;
        HeldIn(potionItem, Hand.Right, AnimationSet.DefaultAnimations);
        // The sprite child sits 0.6 above the potion and reuses the potion's Icon, so it relies on
        // ItemPrefab having set Icon first.
        ChildAt("PotionSprite", potionItem.transform, new Vector3(0f, 0.6f, 0f)).AddComponent<SpriteFaceCamera>().sprite = potionItem.Icon;

        armorItem = ItemPrefab<ArmorItem>("Armor", 5, 1);
        ((ArmorItem)armorItem).damageReduction = 0.25f;
        bootsItem = ItemPrefab<BootsItem>("Boots", 6, 1);
        ((BootsItem)bootsItem).movementSpeed = 2f;
        axeItem = Tool("Axe", 7, DestroyableObject.DestroyableType.Axe);
        pickaxeItem = Tool("Pickaxe", 8, DestroyableObject.DestroyableType.Pickaxe);

        swordItem = ItemPrefab<Item>("Sword", 9, 1);
        // The trigger name "Attack" has to match the Attack state that sets[2] gets further down.
        var melee = Weapon<MeleeWeaponItem>(swordItem, 2f, "Attack");
        // The blade sits 0.6 forward, and its 1.2-long trigger box centred there covers z 0 to 1.2
        // along the sword.
        GameObject blade = ChildAt("Blade", swordItem.transform, new Vector3(0f, 0f, 0.6f));
        melee.damageCollider = Box(blade, new Vector3(0.2f, 0.2f, 1.2f), Vector3.zero, true);
        var hit = blade.AddComponent<MakeDamageOnHit>();
        // With playerTarget false and enemyTarget true, the blade's MakeDamageOnHit is set to hurt
        // enemies but not the player.
        hit.playerTarget = false;
        hit.enemyTarget = true;
        hit.damage = 1f;
        hit.makeDamageEverySeconds = 0.5f;
        HeldIn(swordItem, Hand.Right, AnimationSet.MeleeWeaponAnimations);

        arrowPrefab = new GameObject("Arrow");
        var projectile = arrowPrefab.AddComponent<Projectile>();
        projectile.speed = 15f;
        projectile.damage = 1f;
        projectile.maxDistance = 20f;
        Box(arrowPrefab, new Vector3(0.2f, 0.2f, 0.6f), Vector3.zero, true);
        var arrowBody = arrowPrefab.AddComponent<Rigidbody>();
        // Kinematic with gravity off, the arrow's Rigidbody is not moved by physics forces, and
        // its trigger box detects contacts without pushing anything.
        arrowBody.isKinematic = true;
        arrowBody.useGravity = false;
        // The arrow is made a prefab only after every component is set, so both the bow and the
        // player's shooter refer to the finished object.
        Engine.MakePrefab(arrowPrefab);

        bowItem = ItemPrefab<Item>("Bow", 10, 1);
        // "Shoot" has to match the Shoot state on sets[3], whose GrabBowString and
        // ReleaseBowString events fire at 0.1 and 0.4 of its 0.6 length.
        var range = Weapon<RangeWeaponItem>(bowItem, 1f, "Shoot");
        range.projectileToSpawn = arrowPrefab;
        range.spawnProjectilePoint = ChildAt("ArrowPoint", bowItem.transform, new Vector3(0f, 0f, 0.5f));
        // The string child sits 0.1 behind the bow's origin, and BowController is given it as
        // bowStringObject.
        bowItem.gameObject.AddComponent<BowController>().bowStringObject = ChildAt("String", bowItem.transform, new Vector3(0f, 0f, -0.1f));
        HeldIn(bowItem, Hand.Left, AnimationSet.BowAnimations);

        campfireItem = ItemPrefab<Item>("Campfire", 11, 3);
        GameObject fire = campfireItem.gameObject;
        // This solid box starts disabled and comes on top of the trigger box that ItemPrefab
        // already gave the campfire.
        Box(fire, new Vector3(1f, 0.5f, 1f), new Vector3(0f, 0.25f, 0f), false).enabled = false;
        var campfire = fire.AddComponent<Campfire>();
        var placeable = fire.GetComponent<PlaceableItem>();
        placeable.state = PlaceableItem.PlaceableItemState.OnGround;
        // The state is forced to OnGround, so the scale is set to match by reading
        // scaleWhenOnGround from the same PlaceableItem.
        fire.transform.localScale = Vector3.one * placeable.scaleWhenOnGround;
        campfire.fireParticles = ChildAt("Fire", fire.transform, new Vector3(0f, 0.3f, 0f)).AddComponent<ParticleSystem>();
        campfire.fireLight = ChildAt("FireLight", fire.transform, Vector3.up).AddComponent<Light>();
        // Each of the three containers has two places, matching the two slots per holder that
        // BuildUi gives CampfireUI.
        campfire.containerToCook = Container(ChildAt("ToCook", fire.transform, Vector3.zero), 2);
        campfire.containerCooked = Container(ChildAt("Cooked", fire.transform, Vector3.zero), 2);
        campfire.containerFuelToAdd = Container(ChildAt("FuelToAdd", fire.transform, Vector3.zero), 2);
        // The fuel and cooking objects get the same container instances as the campfire's own
        // fields, so items put in through either reference are seen by both.
        campfire.campfireFuel = new CampfireFuel { fuelMax = 10, fuelConsumeTime = 1f, containerFuelToAdd = campfire.containerFuelToAdd };
        campfire.campfireCooking = new CampfireCooking { containerToCook = campfire.containerToCook, containerCooked = campfire.containerCooked };

        // Set i is named after AnimationSetType value i, and each gets the Idle, Empty and
        // TakeItem states; TakeItem is the trigger that HeldIn gives every held item.
        var sets = new List<RuntimeAnimatorController>();
        for (int i = 0; i < 4; i++)
        {
            sets.Add(new RuntimeAnimatorController { name = ((AnimationSet)i).ToString() });
            sets[i].AddState(0, "Idle", 1f, true, true);
            sets[i].AddState((int)AnimatorLayer.WeaponsUsage, "Empty", 1f, true, true);
            sets[i].AddState((int)AnimatorLayer.WeaponsUsage, "TakeItem", 0.3f);
        }
        // Chop goes on layer 0, unlike Attack and Shoot, and it is also the name listed in the
        // player's animationsWhenNotMove.
        sets[1].AddState(0, "Chop", 0.5f);
        sets[2].AddState((int)AnimatorLayer.WeaponsUsage, "Attack", 0.5f);
        sets[3].AddState((int)AnimatorLayer.WeaponsUsage, "Shoot", 0.6f).AddEvent(0.1f, "GrabBowString").AddEvent(0.4f, "ReleaseBowString");

        gameSystem = new GameObject("GameSystem").AddComponent<GameSystem>();
        gameSystem.animationSets = sets;
        var database = new GameObject("ItemsDatabase").AddComponent<ItemsDatabase>();
        // The database lists all eleven items; the rock's stone item from the world build is not
        // in it.
        database.items = new[] { woodItem, rawMeatItem, cookedMeatItem, potionItem, armorItem, bootsItem, axeItem, pickaxeItem, swordItem, bowItem, campfireItem };
        foreach (Item item in database.items)
        {
            // Items become prefabs only here, after every component above has been added and
            // configured.
            Engine.MakePrefab(item.gameObject);
        }
        // These two are read by the world build for tree, bush and ground drops, so BuildSystem
        // must run before BuildWorld.
        woodPrefab = woodItem.gameObject;
        rawFoodPrefab = rawMeatItem.gameObject;
    }

    /// <summary>
    /// The box gives each item a 0.5 cube trigger centred 0.25 up, so it spans y 0 to 0.5 and rests
    /// on the item's origin.
    /// </summary>
    private static T ItemPrefab<T>(string name, int id, int countMax, params ItemType[] types) where T : Item
    {
        var item = new GameObject(name) { layer = GameLayers.Items }.AddComponent<T>();
        item.Id = id;
        item.ItemCountMax = countMax;
        item.Icon = Sprite.Blank(name);
        item.itemTypes.AddRange(types);
        Box(item.gameObject, new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0f, 0.25f, 0f), true);
        return item;
    }

    /// <summary>
    /// Every tool has a stack limit of 1, damage 10, range 2.5, the "Chop" trigger and a right-hand
    /// hold; only the name, id and the kind of object it can destroy differ.
    /// </summary>
    private static Item Tool(string name, int id, DestroyableObject.DestroyableType type)
    {
        Item item = ItemPrefab<Item>(name, id, 1);
        var tool = item.gameObject.AddComponent<ToolItem>();
        tool.toolType = type;
        tool.damage = 10f;
        tool.range = 2.5f;
        tool.animationTriggerOnUse = "Chop";
        HeldIn(item, Hand.Right, AnimationSet.ToolAnimations);
        return item;
    }

    /// <summary>
    /// The two fields are set by name through Scenes.SetField, so a renamed field is not caught at
    /// compile time.
    /// </summary>
    private static T Weapon<T>(Item item, float attackSpeed, string animationOnUse) where T : WeaponItem
    {
        var weapon = item.gameObject.AddComponent<T>();
        Scenes.SetField(weapon, "attackSpeed", attackSpeed);
        Scenes.SetField(weapon, "animationOnUse", animationOnUse);
        return weapon;
    }

    /// <summary>
    /// Every held item gets the same local pose and the "TakeItem" trigger; only the hand and the
    /// animation set vary.
    /// </summary>
    private static void HeldIn(Item item, Hand hand, AnimationSet animations)
    {
        var held = item.gameObject.AddComponent<PlaceInHandWhenSelected>();
        held.hand = hand;
        held.animationSetType = animations;
        held.onPutInHandAnimationTrigger = "TakeItem";
        held.positionWhenInHand = new Vector3(0f, 0.1f, 0.1f);
        held.rotationWhenInHand = new Vector3(10f, 0f, 0f);
    }

    /// <summary>
    /// SetParent with false keeps local values, so the localPosition set next is measured from the
    /// parent.
    /// </summary>
    private static GameObject ChildAt(string name, Transform parent, Vector3 localPosition)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    private static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The items array has one slot per place, and each slot starts null.
    /// </summary>
    private static ItemsContainer Container(GameObject go, int places)
    {
        var container = go.AddComponent<ItemsContainer>();
        container.items = new Item[places];
        return container;
    }

    static void BuildCamera()
    {
        var go = new GameObject("Main Camera") { tag = "MainCamera" };
        // The camera ends up at (11, 11.3, -11), 8 units east and south of and 11.3 above the
        // player's start at (3, 0, -3).
        go.transform.position = new Vector3(3f, 0f, -3f) + new Vector3(8f, 11.3f, -8f);
        // A yaw of -45 points the view toward -x, +z, and a 45 degree pitch down over the roughly
        // 11.3 horizontal offset makes it look at about the player's start.
        go.transform.rotation = Quaternion.Euler(45f, -45f, 0f);
        mainCamera = go.AddComponent<Camera>();
        go.AddComponent<CameraController>();
    }

    static void BuildPlayer()
    {
        var go = new GameObject("Player");
        go.transform.position = new Vector3(3f, 0f, -3f);
        player = go.AddComponent<Player>();
        player.playerHandRight = ChildAt("HandRight", go.transform, new Vector3(0.4f, 1f, 0.3f));
        player.playerHandLeft = ChildAt("HandLeft", go.transform, new Vector3(-0.4f, 1f, 0.3f));
        var stats = go.AddComponent<PlayerStats>();
        stats.hp = 10f;
        stats.maxHp = 10f;
        stats.movementSpeed = 5f;
        // The 20 places match the 20 inventory slots that BuildUi makes and attaches to this
        // container.
        ItemsContainer container = Container(go, 20);
        go.AddComponent<Inventory>().toolbarSize = 10;
        var body = go.AddComponent<Rigidbody>();
        body.mass = 4f;
        body.drag = 10f;
        body.useGravity = false;
        // With Y position and rotation frozen and gravity off, the player moves only across the
        // horizontal plane and does not topple.
        body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        var movement = go.AddComponent<PlayerMovement>();
        movement.rb = body;
        movement.playerStats = stats;
        movement.animationsWhenNotMove = new List<string> { "Chop" };
        // This needs gameSystem from BuildSystem and takes its first animation set.
        go.AddComponent<Animator>().runtimeAnimatorController = gameSystem.animationSets[0];
        go.AddComponent<InteractiveObjController>();
        go.AddComponent<BowPlayerSync>();
        var shooter = go.AddComponent<SpawnProjectile>();
        shooter.projectileToSpawn = arrowPrefab;
        shooter.attackSpeed = 1f;
        // A 2-high box centred one unit up covers y 0 to 2; the trigger sphere below is extra to
        // it.
        Box(go, new Vector3(0.6f, 2f, 0.6f), Vector3.up, false);
        var reach = go.AddComponent<SphereCollider>();
        reach.radius = 1.5f;
        reach.center = new Vector3(0f, 0.5f, 0f);
        reach.isTrigger = true;

        gameSystem.players.Add(go);
        gameSystem.localPlayer = player;
        gameSystem.playerStats = stats;
        gameSystem.inventoryContainer = container;
        // This needs the camera from BuildCamera, which added the CameraController.
        mainCamera.GetComponent<CameraController>().player = go;
    }

    static void BuildUi()
    {
        canvas = Ui.Panel("Canvas", null, 960f, 540f, 1920f, 1080f).transform;

        // The HUD's texts and bars sit between y 1040 and 940, inside the band the HUD's 990
        // centre and 160 height give.
        Transform hud = Ui.Panel("HUD", canvas, 200f, 990f, 360f, 160f).transform;
        var playerDisplay = hud.gameObject.AddComponent<PlayerStatsDisplay>();
        playerDisplay.healthText = Ui.TextPro("PlayerHealthText", hud, 200f, 1040f);
        playerDisplay.healthBarRed = Bar("PlayerHealthBar", hud, 1010f);
        var buildingDisplay = hud.gameObject.AddComponent<MainBuildingUiDisplay>();
        buildingDisplay.healthText = Ui.TextPro("MainBuildingHealthText", hud, 200f, 970f);
        buildingDisplay.healthBarRed = Bar("MainBuildingHealthBar", hud, 940f);
        // mainBuilding comes from BuildWorld, which Build runs before BuildUi, as it does for the
        // spawner used below.
        buildingDisplay.mainBuilding = mainBuilding;

        var waves = Ui.Panel("WavesPanel", canvas, 960f, 1020f, 400f, 80f).AddComponent<WavesPanel>();
        waves.spawner = spawner;
        waves.waveInfoText = Ui.TextPro("WaveInfoText", waves.transform, 960f, 1040f);
        waves.wavesCounterText = Ui.TextPro("WaveCounterText", waves.transform, 960f, 1005f);

        var inventory = player.GetComponent<Inventory>();
        SlotsHolder inventorySlots = SlotsOf("Inventory", canvas, "InventorySlot", 20, 760f, 700f);
        inventorySlots.gameObject.SetActive(false);
        // The same hidden slots object serves as both slotsHolder and inventory.
        inventory.slotsHolder = inventory.inventory = inventorySlots.gameObject;
        // inventoryContainer was set in BuildPlayer, so this links its 20 places to the 20 slots
        // just made.
        gameSystem.inventoryContainer.itemSlotsHolder = inventorySlots;
        inventory.toolbarSlotHolder = Ui.Panel("Toolbar", canvas, 960f, 60f, 1000f, 100f);

        SlotsHolder equipmentSlots = SlotsOf("Equipment", canvas, "EquipmentSlot", 2, 1400f, 700f);
        // The equipment container is added before the slots object is hidden, and it gets one
        // armor and one boots type for its two places.
        inventory.itemsContainerEquipped = Container(equipmentSlots.gameObject, 2);
        inventory.itemsContainerEquipped.itemSlotsHolder = equipmentSlots;
        inventory.itemsContainerEquipped.equipmentTypes = new[] { ItemType.Armor, ItemType.Boots };
        equipmentSlots.gameObject.SetActive(false);

        Image dragged = Ui.Image("DraggedItem", canvas, 960f, 540f);
        dragged.enabled = false;
        // draggedItem is set by name, so renaming that field on Inventory is not caught at compile
        // time.
        Scenes.SetField(inventory, "draggedItem", dragged);

        var interaction = player.GetComponent<InteractiveObjController>();
        interaction.interactiveObjDesc = Ui.Panel("InteractionLabel", canvas, 960f, 600f, 200f, 40f);
        interaction.interactiveObjNameText = Ui.Text("InteractionText", interaction.interactiveObjDesc.transform, 960f, 600f).gameObject;

        var campfire = Ui.Panel("CampfireUI", canvas, 400f, 540f, 400f, 400f).AddComponent<CampfireUI>();
        campfire.slotsHolderToCook = SlotsOf("CookSlots", campfire.transform, "CookSlot", 2, 300f, 660f);
        campfire.slotsHolderCooked = SlotsOf("CookedSlots", campfire.transform, "CookedSlot", 2, 300f, 540f);
        campfire.slotsHolderFuelToAdd = SlotsOf("FuelSlots", campfire.transform, "FuelSlot", 2, 300f, 420f);
        campfire.fuelText = Ui.Text("FuelText", campfire.transform, 400f, 360f);
        gameSystem.campfireUI = campfire;

        BuildCraftingStation();

        // mainMenuSceneIndex 0 points back to the scene that MainMenuScene builds.
        var ended = Ui.Panel("GameEndedPanel", canvas, 960f, 540f, 600f, 300f).AddComponent<GameEndedPanel>();
        ended.gameResultText = Ui.TextPro("GameResultText", ended.transform, 960f, 600f);
        ended.mainMenuSceneIndex = 0;
        Ui.Button("BackToMainMenuButton", ended.transform, 960f, 480f, "Back to main menu", ended.OnBackToMainMenu);
        ended.gameObject.SetActive(false);

        var gameOver = new GameObject("GameOver").AddComponent<GameOverController>();
        gameOver.spawner = spawner;
        gameOver.gameEndedPanel = ended;
        gameOver.mainBuilding = mainBuilding;
    }

    /// <summary>
    /// The material and recipe panels are built with no parent and turned into prefabs, then handed
    /// to the station; the station itself goes under canvas, so BuildUi must have set canvas first.
    /// </summary>
    private static void BuildCraftingStation()
    {
        var material = Ui.Panel("MaterialPanel", null, 0f, 0f, 120f, 40f).AddComponent<CraftingMaterialPanel>();
        material.recipeMaterialAmountText = Ui.Text("MaterialAmount", material.transform, 40f, 0f);
        material.recipeMaterialImage = Ui.Image("MaterialIcon", material.transform, 0f, 0f, null, 30f);
        Engine.MakePrefab(material.gameObject);

        var recipe = Ui.Panel("RecipePanel", null, 1600f, 700f, 400f, 120f).AddComponent<CraftingRecipePanel>();
        recipe.materialPanelPrefab = material;
        recipe.recipeResultName = Ui.Text("ResultName", recipe.transform, 1520f, 730f);
        recipe.recipeResultImage = Ui.Image("ResultIcon", recipe.transform, 1440f, 730f, null, 40f);
        recipe.recipeResultAmount = Ui.Text("ResultAmount", recipe.transform, 1600f, 730f);
        recipe.materialsHolder = Ui.Panel("Materials", recipe.transform, 1520f, 680f, 240f, 40f);
        Ui.Button("CraftButton", recipe.transform, 1720f, 680f, "Craft", recipe.OnClickCraft);
        Engine.MakePrefab(recipe.gameObject);

        var station = Ui.Panel("CraftingStation", canvas, 1600f, 540f, 440f, 600f).AddComponent<CraftingStation>();
        Transform panel = Ui.Panel("CraftingPanel", station.transform, 1600f, 540f, 440f, 600f).transform;
        station.recipesHolder = Ui.Panel("Recipes", panel, 1600f, 540f, 400f, 560f);
        station.scrollbar = Ui.Panel("Scrollbar", panel, 1810f, 540f, 20f, 560f).AddComponent<Scrollbar>();
        station.scrollbar.size = 1f;
        station.recipePanel = recipe;
        // Recipe trades 3 wood for 1 campfire and 2 raw meat for 1 potion, so the item prefabs
        // from BuildSystem must already exist.
        station.recipes = new List<CraftingRecipe> { Recipe(campfireItem, woodItem, 3), Recipe(potionItem, rawMeatItem, 2) };
        station.gameObject.AddComponent<CraftButtonNames>().recipesHolder = station.recipesHolder;
    }

    /// <summary>
    /// Each recipe has one material and always yields an amount of 1, and takes the result item's
    /// name.
    /// </summary>
    private static CraftingRecipe Recipe(Item result, Item material, int materialAmount)
    {
        var recipe = ScriptableObject.CreateInstance<CraftingRecipe>();
        recipe.name = result.name;
        recipe.result = new ItemAmount { itemInfo = result, amount = 1 };
        recipe.materials = new List<ItemAmount> { new ItemAmount { itemInfo = material, amount = materialAmount } };
        return recipe;
    }

    private static GameObject Bar(string name, Transform parent, float y)
    {
        Image bar = Ui.Image(name, parent, 200f, y);
        bar.color = Color.red;
        return bar.gameObject;
    }

    /// <summary>
    /// Slots run five to a row, 100 apart: slot 7 lands at (x + 200, y - 100), so 20 slots fill
    /// four rows, and each count label sits 25 right and 25 below its slot.
    /// </summary>
    private static SlotsHolder SlotsOf(string name, Transform parent, string slotName, int count, float x, float y)
    {
        var holder = Ui.Panel(name, parent, x, y, 500f, 400f).AddComponent<SlotsHolder>();
        for (int i = 0; i < count; i++)
        {
            float slotX = x + 100f * (i % 5);
            float slotY = y - 100f * (i / 5);
            Image frame = Ui.Image(slotName + i, holder.transform, slotX, slotY, null, 80f);
            var slot = frame.gameObject.AddComponent<ItemSlot>();
            slot.mainImage = frame;
            slot.objectIcon = Ui.Image("Icon", frame.transform, slotX, slotY, null, 60f);
            slot.objectIcon.enabled = false;
            slot.countText = Ui.Text("Count", frame.transform, slotX + 25f, slotY - 25f);
        }
        return holder;
    }

    // East (x) and north (z) of where the player starts; each is 2 units from the next.
    static void BuildStarterItems()
    {
        // Starting counts stay within stack limits, for example 5 wood against a limit of 10 and 2
        // potions against 3.
        LayOnGround(woodItem, 5, 0f, 2f);
        LayOnGround(rawMeatItem, 2, 2f, 0f);
        LayOnGround(axeItem, 1, 0f, -2f);
        LayOnGround(pickaxeItem, 1, -2f, 0f);
        LayOnGround(swordItem, 1, 2f, 2f);
        LayOnGround(bowItem, 1, 2f, -2f);
        LayOnGround(potionItem, 2, -2f, -2f);
        LayOnGround(armorItem, 1, 0f, 4f);
        LayOnGround(bootsItem, 1, -4f, 0f);
        LayOnGround(campfireItem, 1, 0f, -4f);
    }

    private static void LayOnGround(Item prefab, int count, float x, float z)
    {
        // Instantiate adds "(Clone)" to the name, so the prefab's name is put back on the next
        // line.
        Item item = Object.Instantiate(prefab, player.transform.position + new Vector3(x, 0f, z), Quaternion.identity);
        item.name = prefab.name;
        item.itemCount = count;
    }

    // Numbers the recipe panels' Craft buttons (CraftButton1, CraftButton2...) so a player can tell them apart.
    private class CraftButtonNames : MonoBehaviour
    {
        public GameObject recipesHolder;

        private void Start()
        {
            // Passing true includes inactive buttons; only buttons already under recipesHolder
            // when Start runs get numbers, in hierarchy order.
            Button[] buttons = recipesHolder.GetComponentsInChildren<Button>(true);
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].name = "CraftButton" + (i + 1);
            }
        }
    }
}
