/*
 * Moves a bow's string object. While the string is held it follows the right hand of the player
 * who grabbed it. After release it slides back, in local space, to its starting position over
 * stringReturnTime seconds. GrabBowString must run before Update reads handTransform. Deselecting
 * the bow in the toolbar snaps a held string back at once, with no slide.
 */
using UnityEngine;

public class BowController : MonoBehaviour
{
    public GameObject bowStringObject;
    public float stringReturnTime = 0.5f;

    private Transform handTransform;
    private Vector3 beginStringPos;
    private Vector3 releaseBowStringPoint;
    private bool holdString;
    /// <summary>
    /// Lerp progress from 0 to 1. Starting at 1 keeps the string at rest until the first release.
    /// </summary>
    private float releaseCurrT = 1;
    private float releaseLerpIt;

    void Start()
    {
        beginStringPos = bowStringObject.transform.localPosition;
        GetComponent<Item>().OnDeselectInToolbarEvent += OnDeselectInToolbar;
    }

    public void GrabBowString(Player player)
    {
        handTransform = player.playerHandRight.transform;
        holdString = true;
    }

    public void ReleaseBowString()
    {
        releaseBowStringPoint = bowStringObject.transform.localPosition;
        holdString = false;
        releaseCurrT = 0;
    }

    private void OnDeselectInToolbar(Player player)
    {
        if (holdString)
        {
            holdString = false;
            bowStringObject.transform.localPosition = beginStringPos;
        }
    }

    void Update()
    {
        if (holdString)
        {
            bowStringObject.transform.position = handTransform.position;
        }
        else
        {
            if (releaseCurrT < 1)
            {
                bowStringObject.transform.localPosition = Vector3.Lerp(releaseBowStringPoint, beginStringPos, releaseCurrT);
                // With stringReturnTime 0.5 at 60 fps, each frame adds about 0.033, so the string
                // is back after roughly 30 frames.
                releaseCurrT += Time.deltaTime / stringReturnTime;
            }
            else
            {
                bowStringObject.transform.localPosition = beginStringPos;
            }

        }
    }
}
