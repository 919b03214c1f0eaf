using System;
using UnityEngine;

/// <summary>
/// Placeable on ground or placed.
/// Player can place it when in toolbar and pressed left mouse button.
/// </summary>
[RequireComponent(typeof(InteractiveObject))]
[RequireComponent(typeof(Item))]
public class PlaceableItem : MonoBehaviour
{
    public enum PlaceableItemState
    {
        OnGround,
        Placed
    }

    /// <summary>
    /// Dropping multiplies the scale by this factor and the preview divides it back: with 0.3, a
    /// scale of 1 becomes 0.3 on the ground, and 0.3 / 0.3 gives 1 for the preview.
    /// </summary>
    public float scaleWhenOnGround = 0.3f;
    public PlaceableItemState state = PlaceableItemState.Placed;

    /// <summary>
    /// Possibility to click on object after it is places on ground.
    /// It always can be clicked when on ground.
    /// </summary>
    private bool canInteractWhenPlaced = true;

    private Vector3 scaleWhenPlaced;
    private GameObject placeableItemPreview;
    private float mouseWheel;
    /// <summary>
    /// Largest distance on the ground plane between the player and the preview.
    /// </summary>
    private float maxRange = 7f;
    private Transform playerParent;
    /// <summary>
    /// Set on preview copies so their Start leaves CanInteract as OnSelectInToolbar set it.
    /// </summary>
    private bool createdFromPreview = false;

    public event Action<Player> OnInteractWhenPlacedEvent;
    
    private InteractiveObject interactiveObject;
    private Item itemObject;

    private void Awake()
    {
        interactiveObject = GetComponent<InteractiveObject>();
        interactiveObject.OnInteractEvent += OnInteract;
            
        itemObject = GetComponent<Item>();
        itemObject.OnSelectInToolbarEvent += OnSelectInToolbar;
        itemObject.OnDeselectInToolbarEvent += OnDeselectInToolbar;
        itemObject.OnUseWhileInToolbarEvent += OnUseWhileInToolbar;
        itemObject.DropItemEvent += DropItem;
    }

    private void Start()
    {
        scaleWhenPlaced = transform.localScale;

        if (!createdFromPreview)
        {
            // Only handlers subscribed before this Start affect CanInteract here; later ones only
            // change canInteractWhenPlaced in Update.
            canInteractWhenPlaced = OnInteractWhenPlacedEvent != null;
            // IMPORTANT!
            // If object has activated interaction (OnIneractWhenPlacedEvent) subscribe to this event
            if (state == PlaceableItemState.Placed && !canInteractWhenPlaced)
            {
                interactiveObject.CanInteract = false;
            }
            else
            {
                interactiveObject.CanInteract = true;
            }
        }
        
        // Disable pick up if object is placed
        if (state == PlaceableItemState.Placed)
        {
            // A placed object cannot be picked up; DropItem does not turn this back on.
            GetComponent<Item>().canPickUp = false;
        }
    }

    public virtual void Update()
    {
        // Check if object has subscribers to overriden method
        canInteractWhenPlaced = OnInteractWhenPlacedEvent != null;

        // If player has this object in toolbar, update preview object
        if (placeableItemPreview)
        {
            // The preview follows the mouse and wheel every frame while it exists.
            SetPositionOfPreview();
            SetRotationOfPreview();
        }
    }

    public void OnInteractWhenPlaced(Player player)
    {
        OnInteractWhenPlacedEvent?.Invoke(player);
    }

    /// <summary>
    /// Colliders are off on the ground, while trigger colliders are left as they are.
    /// </summary>
    public void DropItem()
    {
        interactiveObject.CanInteract = true;

        // The scale shrinks only when leaving Placed, so dropping an item already on the ground
        // does not shrink it again.
        if (state == PlaceableItemState.Placed)
        {
            transform.localScale = transform.localScale * scaleWhenOnGround;
        }

        state = PlaceableItemState.OnGround;

        EnableAllColliders(gameObject, false);
    }

    public void OnInteract(Player player)
    {
        // On the ground, interaction only switches CanInteract off and the placed-interaction
        // event is not raised.
        if(state == PlaceableItemState.OnGround)
        {
            interactiveObject.CanInteract = false;
            return;
        }

        if (interactiveObject.CanInteract)
        {
            OnInteractWhenPlaced(player);
        }
    }

    // When is item in toolbar and left mouse button pressed
    public void OnUseWhileInToolbar(Player player)
    {
        // This local names the preview's component, not this one. It requires a preview from
        // OnSelectInToolbar, or the call throws.
        PlaceableItem placeableItemPreview = this.placeableItemPreview.GetComponent<PlaceableItem>();
        // enable all colliders for placed object
        EnableAllColliders(this.placeableItemPreview, true);
        // The preview copy becomes the placed object and stays in the world.
        placeableItemPreview.state = PlaceableItemState.Placed;

        if (!placeableItemPreview.canInteractWhenPlaced)
        {
            placeableItemPreview.interactiveObject.CanInteract = false;
        }
        else
        {
            placeableItemPreview.interactiveObject.CanInteract = true;
        }

        // disable Item container behaviour when is deployed
        placeableItemPreview.GetComponent<Item>().canPickUp = false;

        // Cleared first so a later OnDeselectInToolbar on this item does not destroy the object
        // just placed.
        this.placeableItemPreview = null;
        player.inventory.DecreaseSelectedItemCount();

        // Apply changes if another item is selected in toolbar
        if (player.inventory.SelectedItemExists())
        {
            // Builds a fresh preview from this item while the toolbar still has a selection.
            OnSelectInToolbar(player);
        }
    }

    // When player has this object in toobar
    public void OnSelectInToolbar(Player player)
    {
        // Remember parent for setting preview position
        playerParent = player.transform;

        // Create preview object for this if player has it in toolbar
        placeableItemPreview = Instantiate(gameObject);
        PlaceableItem placeableItemScript = placeableItemPreview.GetComponent<PlaceableItem>();
        // The copy stands for a single item, whatever this stack's count is.
        placeableItemPreview.GetComponent<Item>().itemCount = 1; // item container has only one over object
        placeableItemPreview.GetComponent<InteractiveObject>().CanInteract = false; // cannot interact with preview object
        // Set right after Instantiate, before the copy's Start runs, so that Start skips its
        // CanInteract setup.
        placeableItemScript.createdFromPreview = true;

        if (state == PlaceableItemState.OnGround)
        {
            // Undoes the ground shrink so the preview shows the placed size.
            placeableItemPreview.transform.localScale = placeableItemPreview.transform.localScale / scaleWhenOnGround;
        }

        // Instantiate copies the active state, so a copy of an inactive item would otherwise stay
        // hidden.
        placeableItemPreview.SetActive(true);

        // Preview colliders are off so it does not collide while following the mouse.
        EnableAllColliders(placeableItemPreview, false);
        SetPositionOfPreview();
    }

    // When is no longer in toolbar destroy preview object
    public void OnDeselectInToolbar(Player player)
    {
        if (placeableItemPreview)
        {
            Destroy(placeableItemPreview);
            // playerParent is only cleared when a preview existed.
            playerParent = null;
        }
    }

    private void SetPositionOfPreview()
    {
        // The mouse ray is cast onto the horizontal plane y = 0; if it misses, the preview keeps
        // its last position.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Plane plane = new Plane(Vector3.up, Vector3.zero);
        float point;

        if (plane.Raycast(ray, out point))
        {
            // Position cannot exceed maxRange, otherwise set it on range border
            Vector3 mousePosition = ray.GetPoint(point);
            Vector3 playerPosition = playerParent.position;
            // Flattened so the range is measured along the ground.
            playerPosition.y = 0f;
            if (Vector3.Distance(mousePosition, playerPosition) <= maxRange)
            {
                placeableItemPreview.transform.position = ray.GetPoint(point);
            }
            else
            {
                Vector3 newPosition = mousePosition - playerPosition;
                // For example, with the player at (10,0,0), the mouse at (20,0,0) and range 7, the
                // preview goes to (17,0,0).
                placeableItemPreview.transform.position = playerPosition + (newPosition.normalized * maxRange);
            }
        }
    }

    private void SetRotationOfPreview()
    {
        mouseWheel += Input.mouseScrollDelta.y;
        // Each wheel step adds 15 degrees: three steps give 45. The sum is kept between
        // selections.
        placeableItemPreview.transform.rotation = Quaternion.AngleAxis(mouseWheel * 15f, Vector3.up);
    }

    private void EnableAllColliders(GameObject gameObj, bool enable)
    {
        // The result includes the root itself, and objects on inactive children are not visited.
        foreach (Transform child in gameObj.GetComponentsInChildren<Transform>())
        {
            Collider collider = child.GetComponent<Collider>();
            if (collider && !collider.isTrigger)
            {
                collider.enabled = enable;
            }
        }

        Collider parentCollider = gameObj.GetComponent<Collider>();
        if (parentCollider && !parentCollider.isTrigger)
        {
            parentCollider.enabled = enable;
        }
    }
}
