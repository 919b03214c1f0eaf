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
    float setTriggetCooldown = 0.3f;
    float currTriggetCooldown = 0.0f;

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
        if (currTriggetCooldown >= 0.0f)
        {
            currTriggetCooldown -= Time.deltaTime;
        }
    }

    public bool CanSetTrigger()
    {
        return currTriggetCooldown <= 0.0f;
    }

    public void SetAnimatorTrigger(string trigger)
    {
        animator.SetTrigger(trigger);
        currTriggetCooldown = setTriggetCooldown;
    }

    public AnimatorStateInfo GetCurrentAnimatorStateInfo()
    {
        return animator.GetCurrentAnimatorStateInfo(0);
    }

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layoutIndex)
    {
        return animator.GetCurrentAnimatorStateInfo(layoutIndex);
    }

    public Item GetItemSelectedInToolbar()
    {
        return inventory.SelectedItemInToolbar();
    }
}
