/*
 * Base for weapons attached to an Item. It listens for the Item's toolbar select and deselect
 * events. While selected, Update calls OnWeaponUse when the left mouse button is held and the
 * timer allows, at most attackSpeed times per second. Subclasses supply OnWeaponUse and use the
 * player received on selection.
 */
using UnityEngine;

public abstract class WeaponItem : MonoBehaviour
{
    [SerializeField]
    [Range(0.1f, 60.0f)]
    protected float attackSpeed;

    protected float nextAttacktime;
    protected bool weaponSelected = false;
    [SerializeField]
    protected string animationOnUse;

    protected Player player;

    void Awake()
    {
        // Requires the Item component to be present when Awake runs.
        GetComponent<Item>().OnSelectInToolbarEvent += OnSelectInToolbar;
        GetComponent<Item>().OnDeselectInToolbarEvent += OnDeselectInToolbar;
    }

    void OnSelectInToolbar(Player player)
    {
        weaponSelected = true;
        this.player = player;
        // Selecting restarts the timer, so the first attack comes one interval after selection
        // rather than at once; e.g. attackSpeed 2 gives 0.5 s.
        SetNextAttackTime();
    }

    void OnDeselectInToolbar(Player player)
    {
        weaponSelected = false;
    }

    public void Update()
    {
        if (!weaponSelected)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            if (Time.time >= nextAttacktime)
            {
                this.OnWeaponUse();
                SetNextAttackTime();
            }
        }
    }

    void SetNextAttackTime()
    {
        nextAttacktime = Time.time + 1.0f / attackSpeed;
    }

    public abstract void OnWeaponUse();
}
