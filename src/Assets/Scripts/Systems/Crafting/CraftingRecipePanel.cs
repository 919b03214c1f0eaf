/*
 * UI panel for one recipe. SetCraftingRecipe fills in the result's name, icon and amount and
 * creates a CraftingMaterialPanel under materialsHolder for each material. OnClickCraft checks
 * that every material panel reports enough items and that the inventory container has room. It
 * then adds a new result item, removes the materials and refreshes the toolbar. Failures are only
 * logged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CraftingRecipePanel : MonoBehaviour
{
    ItemsContainer itemsContainer;

    CraftingRecipe craftingRecipe;
    Inventory inventory;

    public CraftingMaterialPanel materialPanelPrefab;

    //Result info
    [Header("Result")]
    [Space(10)]
    public Text recipeResultName;
    public Image recipeResultImage;
    public Text recipeResultAmount;

    //Materials info
    [Header("Materials")]
    [Space(10)]
    public GameObject materialsHolder;

    List<CraftingMaterialPanel> craftingMaterials;

    /// <summary>
    /// The list is created in Awake, not Start, because the station calls SetCraftingRecipe right
    /// after Instantiate, before this panel's Start runs.
    /// </summary>
    void Awake()
    {
        craftingMaterials = new List<CraftingMaterialPanel>();
    }

    void Start()
    {
        // Both the container and the Inventory come from the global inventory container's object.
        itemsContainer = GameSystem.instance.inventoryContainer;
        inventory = itemsContainer.GetComponent<Inventory>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetCraftingRecipe(CraftingRecipe cR)
    {
        // Binds once; later calls leave the panel unchanged.
        if (craftingRecipe != null)
            return;

        craftingRecipe = cR;
        recipeResultName.text = craftingRecipe.result.itemInfo.name;
        recipeResultImage.sprite = craftingRecipe.result.itemInfo.Icon;
        recipeResultAmount.text = craftingRecipe.result.amount.ToString();

        foreach (var material in craftingRecipe.materials)
        {
            var materialPanel = Instantiate(materialPanelPrefab);
            materialPanel.gameObject.transform.parent = materialsHolder.transform;
            materialPanel.SetItem(material);
            craftingMaterials.Add(materialPanel);
        }
    }

    public void OnClickCraft()
    {
        // Uses the counts each material panel computed in its last Update, not a fresh count.
        if(RequiredMaterials())
        {
            if(itemsContainer.CanAddItem(craftingRecipe.result.itemInfo.Id, craftingRecipe.result.itemInfo.ItemCountMax, craftingRecipe.result.amount) )
            {
                // Creates a copy of the result item with its count set to the recipe amount; a
                // result of 4 adds one item carrying itemCount 4.
                var item = Instantiate(craftingRecipe.result.itemInfo);
                item.itemCount = craftingRecipe.result.amount;
                itemsContainer.AddItem(item);

                foreach (ItemAmount i in craftingRecipe.materials)
                {
                    // Materials are removed by item Id and recipe amount after the result has been
                    // added.
                    itemsContainer.RemoveItem(i.itemInfo.Id, i.amount);
                }

                // Keeps the toolbar copies in step with the changed container.
                inventory.UpdateToolbarSlots();
            }
            else
            {
                Debug.Log("No space in inventry");
            }
           
        }
        else
        {
            Debug.Log("Not enough materials");
        }
    }

    bool RequiredMaterials()
    {
        foreach(CraftingMaterialPanel c in craftingMaterials)
        {
            if(!c.RequiredAmount())
            {
                return false;
            }
        }
        return true;
    }
}
