/*
 * Holds the player's hand objects and shortcuts to its Animator, Inventory and PlayerStats, all
 * fetched in Start. Each trigger set through SetAnimatorTrigger starts a 0.3-second cooldown,
 * which Update counts down. CanSetTrigger reports when that cooldown has run out, and the selected
 * toolbar item is read through the inventory.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public GameObject playerHandRight;
    public GameObject playerHandLeft;

    [HideInInspector]
    public Inventory inventory;
    [HideInInspector]
    public PlayerStats playerStats;

    Animator animator;
    float setTriggerCooldown = 0.3f;
    float currTriggerCooldown = 0.0f;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        inventory = GetComponent<Inventory>();
        playerStats = GetComponent<PlayerStats>();
    }

    // Update is called once per frame
    void Update()
    {
        // Counting stops once the value drops below zero, so it settles slightly negative: 0.3
        // minus 19 frames of 0.016 is -0.004, which still reads as expired.
        if (currTriggerCooldown >= 0.0f)
        {
            currTriggerCooldown -= Time.deltaTime;
        }
    }

    public bool CanSetTrigger()
    {
        return currTriggerCooldown <= 0.0f;
    }

    public void SetAnimatorTrigger(string trigger)
    {
        animator.SetTrigger(trigger);
        // Setting a trigger does not check CanSetTrigger; it only restarts the cooldown, and
        // callers decide whether to check first.
        currTriggerCooldown = setTriggerCooldown;
    }

    public AnimatorStateInfo GetCurrentAnimatorStateInfo()
    {
        // Layer 0 is the animator's base layer.
        return animator.GetCurrentAnimatorStateInfo(0);
    }

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
    {
        return animator.GetCurrentAnimatorStateInfo(layerIndex);
    }

    public Item GetItemSelectedInToolbar()
    {
        return inventory.SelectedItemInToolbar();
    }
}
