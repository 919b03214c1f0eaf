/*
 * Builds the crafting window at start with one CraftingRecipePanel copy per recipe under
 * recipesHolder. It sets the scrollbar to 1 and hides it when its handle size is 1, which means
 * all content fits. The first child starts hidden, and C toggles it on and off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CraftingStation : MonoBehaviour
{
    public List<CraftingRecipe> recipes;
    public GameObject recipesHolder;

    public CraftingRecipePanel recipePanel;

    public Scrollbar scrollbar;

    // Start is called before the first frame update
    void Start()
    {
        foreach (CraftingRecipe c in recipes)
        {
            AddRecipe(c);
        }
        scrollbar.value = 1;

        if(scrollbar.size == 1)
        {
            scrollbar.gameObject.SetActive(false);
        }

        // The station starts with its first child hidden; pressing C in Update shows it again.
        transform.GetChild(0).gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            transform.GetChild(0).gameObject.SetActive(!transform.GetChild(0).gameObject.activeSelf);
        }
    }

    void AddRecipe(CraftingRecipe craftingRecipe)
    {
        // This local shadows the field: the field is the prefab, and the local is the new copy.
        CraftingRecipePanel recipePanel = Instantiate(this.recipePanel);
        recipePanel.gameObject.transform.parent = recipesHolder.transform;
        recipePanel.SetCraftingRecipe(craftingRecipe);
    }
}
