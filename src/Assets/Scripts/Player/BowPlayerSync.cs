/*
 * Forwards bow-string grab and release calls to the BowController on the item selected in the
 * player's toolbar. Nothing happens when no item is selected, and an error is logged when the item
 * has no BowController. The Player reference is fetched in Start, so these calls need Start to
 * have run.
 */
using UnityEngine;

public class BowPlayerSync : MonoBehaviour
{
    public void PlaceArrowInHand()
    {
    }
    public void GrabBowString()
    {
        Item selectedItem = player.GetItemSelectedInToolbar();

        if(!selectedItem)
        {
            return;
        }

        var bowController = selectedItem.GetComponent<BowController>();
        if (bowController)
        {
            // Only grabbing passes the player; release needs just the controller.
            bowController.GrabBowString(player);
        }
        else
        {
            Debug.LogError("No BowController");
        }
    }

    public void ReleaseBowString()
    {
        Item selectedItem = player.GetItemSelectedInToolbar();

        if (!selectedItem)
        {
            return;
        }

        var bowController = selectedItem.GetComponent<BowController>();
        if(bowController)
        {
            bowController.ReleaseBowString();
        }
        else
        {
            Debug.LogError("No BowController");
        }
    }

    Player player;

    // Start is called before the first frame update
    void Start()
    {
        player = GetComponent<Player>();
    }
}
