/*
 * Holds the three slot holders of the campfire screen and formats its fuel label, for example "3 /
 * 10". The panel hides itself on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampfireUI : MonoBehaviour
{
    public SlotsHolder slotsHolderToCook;
    public SlotsHolder slotsHolderCooked;
    public SlotsHolder slotsHolderFuelToAdd;

    public Text fuelText;

    private void Start()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {

    }

    public void SetFuelValueText(int fuel, int fuelMax)
    {
        fuelText.text = new System.Text.StringBuilder().Append(fuel).Append(" / ").Append(fuelMax).ToString();
    }
}
