/*
 * Minimap marker spawned as a child of each space object. One end-of-frame after Start, it moves
 * to the Minimap layer, scales up, and picks a sprite from GameManager based on the parent's type.
 * The ship's icon turns with the ship, while every other icon is reset to no rotation each fixed
 * step despite its parent's spin. Inventory hides and shows it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MinimapIcon : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    private bool doesRotate;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        StartCoroutine(DelayedSetup());
    }

    private void FixedUpdate()
    {
        // Resets the world rotation, so the icon stays upright while its parent turns.
        if (!doesRotate) transform.rotation = Quaternion.identity;
    }

    private IEnumerator DelayedSetup()
    {
        yield return new WaitForEndOfFrame();
        gameObject.layer = LayerMask.NameToLayer("Minimap");
        transform.localScale = new Vector3(16, 16, 1);

        // The parent is set by SpaceObject.Start right after instantiation, before this coroutine
        // resumes.
        SpaceObject spaceObject = transform.parent.GetComponent<SpaceObject>();

        if (spaceObject is Junk) spriteRenderer.sprite = GameManager.instance.iconJunk;
        if (spaceObject is Cat) spriteRenderer.sprite = GameManager.instance.iconCat;
        if (spaceObject is Fuel) spriteRenderer.sprite = GameManager.instance.iconFuel;
        if (spaceObject is Repair) spriteRenderer.sprite = GameManager.instance.iconRepair;

        // Ship
        if (spaceObject is Ship)
        {
            spriteRenderer.sprite = GameManager.instance.iconShip;
            doesRotate = true;
        }

    }

    public void HideIcon()
    {
        spriteRenderer.enabled = false;
    }

    public void ShowIcon()
    {
        spriteRenderer.enabled = true;
    }
}
