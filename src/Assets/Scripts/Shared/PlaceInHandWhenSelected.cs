/*
 * When its item is selected in the toolbar, this parents the object to the player's left or right
 * hand and sets the configured local position and rotation. It also switches the player's
 * animation set and fires the put-in-hand trigger. On deselection it restores the saved local
 * pose, unparents and hides the object, and goes back to the default animations.
 */
using UnityEngine;

[RequireComponent(typeof(Item))]
public class PlaceInHandWhenSelected : MonoBehaviour
{
    public enum Hand
    {
        Right,
        Left
    }

    public Hand hand;
    public GameSystem.AnimationSetType animationSetType;
    public string onPutInHandAnimationTrigger;
    public Vector3 positionWhenInHand;
    public Vector3 rotationWhenInHand;

    private Vector3 positionBeforeInHand;
    private Quaternion rotationBeforeInHand;

    private void Awake()
    {
        GetComponent<Item>().OnSelectInToolbarEvent += OnSelectInToolbar;
        GetComponent<Item>().OnDeselectInToolbarEvent += OnDeselectInToolbar;
    }

    private void OnSelectInToolbar(Player player)
    {
        GameObject handToAssign = hand == Hand.Right ? player.playerHandRight : player.playerHandLeft;
        transform.parent = handToAssign.transform;
        // These are read after reparenting, so they hold the old pose relative to the hand.
        // Deselection writes them back before unparenting.
        positionBeforeInHand = transform.localPosition;
        rotationBeforeInHand = transform.localRotation;
        transform.localPosition = positionWhenInHand;
        transform.localRotation = Quaternion.Euler(rotationWhenInHand);
        GameSystem.instance.SetPlayerAnimationPack(animationSetType);
        GameSystem.instance.localPlayer.SetAnimatorTrigger(onPutInHandAnimationTrigger);
        gameObject.SetActive(true);
    }

    private void OnDeselectInToolbar(Player player)
    {
        transform.localPosition = positionBeforeInHand;
        transform.localRotation = rotationBeforeInHand;
        transform.parent = null;
        GameSystem.instance.SetPlayerAnimationPack(GameSystem.AnimationSetType.DefaultAnimations);
        gameObject.SetActive(false);
    }
}
