/*
 * Shows the main building's health as text and as a red bar whose x scale is health over
 * maxHealth. For example, 7.5 of 10 gives "7.5 / 10.0" and a scale of 0.75. Update polls for
 * changes.
 */
using TMPro;
using UnityEngine;

public class MainBuildingUiDisplay : MonoBehaviour
{
    public TextMeshProUGUI healthText;
    public GameObject healthBarRed;
    public DestroyableObject mainBuilding;

    /// <summary>
    /// Starting at -1 makes the first Update refresh the display and record the health.
    /// </summary>
    private float prevHealth = -1;

    void Awake()
    {
        UpdateHealthDisplay();
    }

    void Update()
    {
        if (prevHealth != mainBuilding.health)
        {
            UpdateHealthDisplay();
            prevHealth = mainBuilding.health;
        }
    }

    private void UpdateHealthDisplay()
    {
        healthText.text = string.Format("{0:F1} / {1:F1}", mainBuilding.health, mainBuilding.maxHealth);
        var newscale = healthBarRed.transform.localScale;
        newscale.x = mainBuilding.health / mainBuilding.maxHealth;
        healthBarRed.transform.localScale = newscale;
    }
}
