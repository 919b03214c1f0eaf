/*
 * Shows the player's hp as text and as a red bar scaled on x by hp over maxHp. It refreshes once
 * in Awake and afterwards only when onPlayerTakeDamageEvent fires.
 */
using TMPro;
using UnityEngine;

public class PlayerStatsDisplay : MonoBehaviour
{
    public TextMeshProUGUI healthText;
    public GameObject healthBarRed;
    private PlayerStats playerStats;

    void Awake()
    {
        playerStats = GameSystem.instance.playerStats;
        playerStats.onPlayerTakeDamageEvent += UpdateHealthDisplay;
        UpdateHealthDisplay();
    }

    private void UpdateHealthDisplay()
    {
        healthText.text = string.Format("{0:F1} / {1:F1}", playerStats.hp, playerStats.maxHp);
        var newscale = healthBarRed.transform.localScale;
        newscale.x = playerStats.hp / playerStats.maxHp;
        healthBarRed.transform.localScale = newscale;
    }
}
