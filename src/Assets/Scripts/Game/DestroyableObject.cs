/*
 * Gives an object health that player and enemy hits reduce, and handles its destruction once
 * health reaches zero. Update acts once per destruction, using droppedDown as the guard. If the
 * player dealt at least half of all damage taken, the object drops loot after disappearTime.
 * Otherwise it raises onDestroyByEnemiesEvent and is destroyed at once. SetStartingSettings
 * restores full health so that a self-dropped item can be destroyed again.
 */
using System.Collections;
using UnityEngine;

public class DestroyableObject : MonoBehaviour
{
    [HideInInspector]
    public static readonly string objectTag = "DestroyableObject";

    public DestroyableType destroyableType;
    public bool canEnemiesDestroy = true;
    public int amountOfItemToDrop = 1;

    [Space(10)]
    public float maxHealth = 10f;
    public float health = 10f;
    [Space(10)]
    public bool dropSelfOnDestroy;
    public GameObject objectToDrop;

    [HideInInspector]
    public float disappearTime;
    private float playerDamageDealt;
    public event System.Action onDestroyByEnemiesEvent;
    public bool droppedDown;

    public enum DestroyableType
    {
        Any,
        Axe,
        Pickaxe,
        OnlyEnemy
    }

    void Start()
    {
        gameObject.tag = objectTag;
        gameObject.layer = GameLayers.DestroyableObjects;

        // Passing true includes inactive children, so every child gets the same layer.
        var allTransforms = gameObject.GetComponentsInChildren<Transform>(true);
        foreach (var t in allTransforms)
        {
            t.gameObject.layer = GameLayers.DestroyableObjects;
        }
    }

    void Update()
    {
        if (health <= 0f && !droppedDown)
        {
            // player can use it
            if (playerDamageDealt / (maxHealth - health) >= 0.5f)
            {
                StartCoroutine(DropOnDestroy());
            }
            // enemies and traps destroyed it
            else
            {
                onDestroyByEnemiesEvent?.Invoke();
                Destroy(gameObject);
            }
            droppedDown = true;
        }
    }

    public void SetStartingSettings()
    {
        playerDamageDealt = 0;
        health = maxHealth;
        droppedDown = false;
    }

    public void TakeDamage(float damage, bool playerAttack = true)
    {
        health -= damage;
        if (playerAttack)
        {
            playerDamageDealt += damage;
        }
    }

    IEnumerator DropOnDestroy()
    {
        yield return new WaitForSeconds(disappearTime);

        Item item = GetComponent<Item>();
        bool isDestroyed = false;
        // A self-dropping object is reset and kept as an item rather than destroyed.
        if (dropSelfOnDestroy && item)
        {
            if (item)
            {
                item.DropItem();
            }
            isDestroyed = true;
            SetStartingSettings();
        }
        else if (objectToDrop && gameObject != objectToDrop)
        {
            var newObj = Instantiate(objectToDrop);
            newObj.transform.position = transform.position;
            if (newObj.GetComponent<Item>())
            {
                newObj.GetComponent<Item>().DropItem();
            }
        }

        if (!isDestroyed)
        {
            Destroy(gameObject);
        }
    }
}
