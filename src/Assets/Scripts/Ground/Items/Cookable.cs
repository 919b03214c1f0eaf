/*
 * Marks its Item as cookable at Start. CampfireCooking reads cookTime and cookResult.
 */
using UnityEngine;

public class Cookable : MonoBehaviour
{
    public float cookTime = 5f;
    public Item cookResult;

    void Start()
    {
        GetComponent<Item>().AddItemType(ItemType.Cookable);
    }

    void Update()
    {

    }
}
