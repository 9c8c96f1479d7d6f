/*
 * Tracks engine repair. The repair button appears only while the inventory holds exactly three
 * Repair or Fuel items in total. Repairing sets isRepaired, swaps the prompt for the engine
 * button, clears those items from inventory and slots, and removes every Repair and Fuel object
 * from the world after a delay. Also shows the ship's fuel as percentage text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Engines : MonoBehaviour
{
    public bool isRepaired { get; private set; }

    public GameObject repairPrompt;
    public GameObject repairButton;
    public GameObject engineButton;
    public Text fuelText;
    public Text brokenText;

    private void Awake()
    {
        repairPrompt.SetActive(true);
        repairButton.SetActive(false);
        engineButton.SetActive(false);
    }

    /// <summary>
    /// Called after each deferred inventory add and each removal. Both types are counted together,
    /// so two Repair plus one Fuel qualifies, while four or more hides the button again.
    /// </summary>
    public void RefreshRepairButton()
    {
        int repairsAndFuel = 0;

        List<SpaceObject> items = GameManager.instance.inventory.items;

        foreach (SpaceObject item in items)
        {
            if (item is Repair || item is Fuel)
            {
                repairsAndFuel++;
            }
        }

        if (repairsAndFuel == 3)
        {
            repairButton.SetActive(true);
        }
        else
        {
            repairButton.SetActive(false);
        }
    }

    public void RepairEngines()
    {
        isRepaired = true;

        repairButton.SetActive(false);
        repairPrompt.SetActive(false);
        engineButton.SetActive(true);

        brokenText.gameObject.SetActive(false);

        GameManager.instance.engine.RefreshFuelStatus();

        // Each matching slot is emptied in the inventory first, while slot.spaceObject is still
        // set, and then cleared in the UI.
        foreach (InventorySlot slot in GameManager.instance.inventorySlots)
        {
            if (slot.spaceObject is Repair || slot.spaceObject is Fuel)
            {
                GameManager.instance.inventory.RemoveFromInventory(slot.spaceObject);
                slot.RemoveItem();
            }
        }

        foreach (SpaceObject spaceObject in GameManager.instance.spaceObjects)
        {    
            // This reaches every Repair and Fuel object, including ones never collected. Each is
            // moved to a fixed far point, stopped, and destroyed three seconds later by a
            // coroutine running on this component.
            if (spaceObject is Repair || spaceObject is Fuel)
            {
                spaceObject.transform.position = new Vector3(-999999f, 0, 0);

                spaceObject.velocity = Vector3.zero;

                StartCoroutine(spaceObject.DestroyAfterDelay());
            }
        }


    }

    public void RefreshFuelStatus()
    {
        // fuelAmount is shown rounded to a whole number, so 42.6 reads "Fuel: 43%".
        fuelText.text = "Fuel: " + GameManager.instance.ship.fuelAmount.ToString("0") + "%";
    }

}
