/*
 * Each frame, trigger callbacks pick the nearest usable InteractiveObject touching this object's
 * trigger. Update then shows a screen-space label above that object and calls its OnInteract when
 * E is pressed. The chosen target and its distance are shared fields: OnTriggerStay fills them,
 * OnTriggerExit clears them, and Update resets the distance at the end of each frame. When the
 * target changes while the previous object is still interacting, that previous object gets
 * OnCancelInteract.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractiveObjController : MonoBehaviour
{
    /// <summary>
    /// Large starting value, so the first candidate seen after a reset always counts as nearer.
    /// </summary>
    private float closestInteractiveObjDist = 999999f;

    public GameObject interactiveObjDesc;
    public GameObject interactiveObjNameText;

    private Player player;
    // Start is called before the first frame update
    void Start()
    {
        player = GetComponent<Player>();
    }
    private InteractiveObject closestInteractiveObj;
    private InteractiveObject prevInteractiveObj;
    // Update is called once per frame
    void Update()
    {
        // Compared with the target kept from last frame, so an object left mid-interaction is
        // cancelled before the new target is used.
        if (closestInteractiveObj != prevInteractiveObj && prevInteractiveObj != null && prevInteractiveObj.IsInteracting)
        {
            prevInteractiveObj.OnCancelInteract(player);
        }

        prevInteractiveObj = closestInteractiveObj;

        if (closestInteractiveObj != null)
        {
            // A target that no longer allows interaction, or was deactivated, is dropped, which
            // hides the label in the else branch below.
            if (!(closestInteractiveObj.CanInteract && closestInteractiveObj.gameObject.activeSelf))
            {
                closestInteractiveObj = null;
            }
        }

        if (closestInteractiveObj != null && closestInteractiveObj.gameObject.activeSelf)
        {
            ShowInteractionDesc(closestInteractiveObj);

            if (Input.GetKeyDown(KeyCode.E))
            {
                closestInteractiveObj.OnInteract(player);
            }
        }
        else
        {
            interactiveObjDesc.SetActive(false);
            closestInteractiveObj = null;
        }
        // Reset each frame so OnTriggerStay measures from scratch; the current target stays unless
        // a nearer one replaces it or it is cleared.
        closestInteractiveObjDist = 999999f;
    }

    private void OnTriggerStay(Collider other)
    {
        // Measured to the nearest point of the other collider's bounds rather than its centre, so
        // large objects count by their edge.
        var distance = Vector3.Distance(other.ClosestPointOnBounds(transform.position), transform.position);

        var interactiveObj = other.GetComponent<InteractiveObject>();

        if(!interactiveObj)
        {
            return;
        }

        // Since && binds tighter than ||, an object reporting IsInteracting always takes the
        // target; otherwise a usable object wins if there is no target yet, or if it is nearer and
        // the current target is not mid-interaction.
        if(interactiveObj != null && interactiveObj.CanInteract && (closestInteractiveObj == null || (distance < closestInteractiveObjDist && !closestInteractiveObj.IsInteracting)) || interactiveObj.IsInteracting)
        {
            closestInteractiveObj = interactiveObj;
            closestInteractiveObjDist = distance;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(closestInteractiveObj == other.gameObject.GetComponent<InteractiveObject>())
        {
            closestInteractiveObj = null;
            closestInteractiveObjDist = 9999999;
        }
    }

    private void ShowInteractionDesc(InteractiveObject interactiveObj)
    {
        // The label is anchored above the object by the full height of its collider bounds, then
        // converted to screen coordinates with the main camera.
        Vector3 offset = new Vector3(0f, interactiveObj.gameObject.GetComponent<Collider>().bounds.size.y, 0f);
        var pos = interactiveObj.transform.position + offset;
        interactiveObjDesc.transform.position = Camera.main.WorldToScreenPoint(pos);
        interactiveObjNameText.GetComponent<Text>().text = interactiveObj.name;
        interactiveObjDesc.SetActive(true);
    }
}
