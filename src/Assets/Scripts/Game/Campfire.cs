/*
 * Ties a placed campfire's fuel, cooking, particles, light and UI together. Awake points the three
 * item containers at the shared campfire UI slot holders and hands that UI to the fuel and cooking
 * parts. Update then runs fuel and cooking every frame whether or not the panel is open, and
 * scales the particles and light range by the fuel fraction. Interacting toggles the panel and the
 * player's inventory, and cancelling the interaction closes them.
 */
using UnityEngine;

[RequireComponent(typeof(InteractiveObject))]
[RequireComponent(typeof(PlaceableItem))]
public class Campfire : MonoBehaviour
{
    public ParticleSystem fireParticles;
    public Light fireLight;
    [Header("Campfire")]
    [Space(10)]
    public float minLightRange = 1f;
    public float maxLightRange = 2f;

    public CampfireFuel campfireFuel;
    public CampfireCooking campfireCooking;

    [Space(10)]
    public ItemsContainer containerToCook;
    public ItemsContainer containerCooked;
    public ItemsContainer containerFuelToAdd;

    private CampfireUI campfireUI;

    private bool isOpen;
    private LerpParticle lerpParticle;
    private InteractiveObject interactiveObject;
    private Item item;

    void Awake()
    {
        item = GetComponent<Item>();
        interactiveObject = GetComponent<InteractiveObject>();
        interactiveObject.OnCancelInteractEvent += OnCancelInteract;
        GetComponent<PlaceableItem>().OnInteractWhenPlacedEvent += OnInteractWhenPlaced;

        campfireUI = GameSystem.instance.campfireUI;
        containerToCook.itemSlotsHolder = campfireUI.slotsHolderToCook;
        containerCooked.itemSlotsHolder = campfireUI.slotsHolderCooked;
        containerFuelToAdd.itemSlotsHolder = campfireUI.slotsHolderFuelToAdd;
        lerpParticle = new LerpParticle(fireParticles);

        campfireFuel.campfireUI = campfireUI;
        campfireCooking.campfireUI = campfireUI;
        campfireCooking.campfireFuel = campfireFuel;
    }

    public void OnInteractWhenPlaced(Player player)
    {
        // The panel only responds while the item cannot be picked up. Each interaction flips the
        // current open state.
        if (!item.canPickUp)
        {
            OpenCampfire(player, !isOpen);
        }
    }

    public void OnCancelInteract(Player player)
    {
        if (!item.canPickUp)
        {
            OpenCampfire(player, false);
        }
    }

    public void Update()
    {
        campfireFuel.UpdateFuel(isOpen);
        campfireCooking.UpdateCooking(isOpen);
        lerpParticle.Lerp(campfireFuel.FuelPercentage());
        // With fuel 5 of 10 and a range of 1 to 2, the light reaches 1.5. With no fuel the range
        // drops to 0 rather than to minLightRange.
        var lightRange = campfireFuel.FuelExists() ? Mathf.Lerp(minLightRange, maxLightRange, campfireFuel.FuelPercentage()) : 0f;
        fireLight.range = lightRange;
        if (isOpen)
        {
            campfireFuel.SetFuelValueText();
        }
    }

    private void OpenCampfire(Player player, bool open)
    {
        // The fuel text is filled in before the panel is shown, so it shows the current value on
        // its first frame.
        if (open)
        {
            campfireFuel.SetFuelValueText();
        }
        campfireUI.gameObject.SetActive(open);
        GameSystem.instance.OpenPlayerInventory(open);
        containerCooked.OpenContainer(open);
        containerToCook.OpenContainer(open);
        containerFuelToAdd.OpenContainer(open);
        // Update passes isOpen to fuel and cooking, so their slot UI refreshes happen only while
        // this panel is open.
        interactiveObject.IsInteracting = open;
        isOpen = open;
    }
}
