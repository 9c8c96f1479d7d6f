/*
 * Holds the collected space objects in items. Additions are deferred to the end of the frame,
 * where the object is switched to the Inventory layer, its minimap icon is hidden and the repair
 * button is rechecked. Removal switches it back to Environment and shows the icon. Children of
 * this transform at Start become starting items and are placed into UI slots after two
 * end-of-frame waits. The selected slot decides whether the eject buttons are visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    public List<SpaceObject> items;

    public Transform itemContainer;

    public InventorySlot selectedSlot;


    private void Awake()
    {
        
    }

    private void Start()
    {
        // Every child is treated as a starting item and needs a SpaceObject component.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            SpaceObject spaceObject = child.GetComponent<SpaceObject>();

            Debug.Log(spaceObject.name);

            AddToInventory(spaceObject);
        }


        StartCoroutine(FillSlotsWithStartingItems());
    }




    public bool IsItemInInventory(SpaceObject spaceObject)
    {
        return items.Contains(spaceObject);
    }

    public void AddToInventory(SpaceObject spaceObject)
    {
        // Until the end of the frame the object is not yet in items, so IsItemInInventory still
        // reports false for it.
        StartCoroutine(AddAtEndOfFrame(spaceObject));
    }
    private IEnumerator AddAtEndOfFrame(SpaceObject spaceObject)
    {
        yield return new WaitForEndOfFrame();

        // Duplicates are not checked, and RemoveFromInventory takes out one occurrence at a time.
        items.Add(spaceObject);

        spaceObject.gameObject.layer = LayerMask.NameToLayer("Inventory");

        // Hide icon
        if (spaceObject.icon != null) spaceObject.icon.HideIcon();

        GameManager.instance.engine.RefreshRepairButton();
    }
    private IEnumerator FillSlotsWithStartingItems()
    {
        // Two end-of-frame waits let the one-wait additions from Start reach items before the
        // slots are filled. Starting item i goes into slot i, so there must be at least as many
        // slots as children.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < items.Count; i++)
        {
            GameManager.instance.inventorySlots[i].SetItem(items[i]);
        }

    }

    public SpaceObject RemoveFromInventory(SpaceObject spaceObject)
    {
        // Returns null with no side effects when the object is not held; otherwise returns the
        // same object.
        if (!items.Contains(spaceObject)) return null;

        items.Remove(spaceObject);

        spaceObject.gameObject.layer = LayerMask.NameToLayer("Environment");

        spaceObject.icon.ShowIcon();

        GameManager.instance.engine.RefreshRepairButton();

        return spaceObject;
    }

    public void SetSelectedInventorySlot(InventorySlot slot)
    {


        selectedSlot = slot;

        // Passing null deselects and hides both eject buttons.
        RefreshEjectButtons();
    }

    private void RefreshEjectButtons()
    {
        if (selectedSlot == null)
        {
            GameManager.instance.ejectForwardButton.SetActive(false);
            GameManager.instance.ejectBackwardButton.SetActive(false);
        }
        else
        {
            GameManager.instance.ejectForwardButton.SetActive(true);
            GameManager.instance.ejectBackwardButton.SetActive(true);
        }
    }
}
