/*
 * One UI inventory cell. Its Image shows the held object's sprite and is hidden while empty, and a
 * separate outline Image shows a hover or selected sprite. The slot registered as selected in
 * Inventory ignores hover events, so its selected outline stays until another slot is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventorySlot : MonoBehaviour
{
    private Image image;

    public Image selectionOutline;
    public Sprite hover;
    public Sprite selected;


    // Item
    public SpaceObject spaceObject;


    private void Awake()
    {
        image = GetComponent<Image>();
        image.enabled = false;

        
    }

    private void Start()
    {
        OnUnhover();
    }

    public void SetItem(SpaceObject spaceObject)
    {
        this.spaceObject = spaceObject;
        image.enabled = true;
        
        


        // Copies whatever sprite the object's SpriteRenderer has at this moment.
        image.sprite = spaceObject.GetComponent<SpriteRenderer>().sprite;
    }

    public void RemoveItem()
    {
        spaceObject = null;
        image.enabled = false;

        // Also drops the outline, since after an eject the emptied slot is the selected one.
        selectionOutline.enabled = false;
    }

    public bool IsOccupied()
    { 
        // Occupancy depends only on whether spaceObject is set. Ship fills the first slot for
        // which this is false.
        if (spaceObject == null) return false;
        return true;
    }


    // Events

    public void OnHover()
    {
        if (GameManager.instance.inventory.selectedSlot == this)
        {
            return;
        }

        
        selectionOutline.sprite = hover;
        selectionOutline.enabled = true;
    }
    public void OnUnhover()
    {
        if (GameManager.instance.inventory.selectedSlot == this)
        {
            return;
        }

        selectionOutline.sprite = null;
        selectionOutline.enabled = false;
    }

    public void OnClick()
    {
        selectionOutline.sprite = selected;
        selectionOutline.enabled = true;

        // Selection is set before the loop, so the loop's OnUnhover skips this slot and clears
        // every other outline, including the previous selection. In the reverse order, this slot's
        // new outline would be cleared.
        GameManager.instance.inventory.SetSelectedInventorySlot(this);

        foreach (InventorySlot slot in GameManager.instance.inventorySlots)
        {
            slot.OnUnhover();
        }
    }
}
