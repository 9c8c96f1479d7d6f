/*
 * Follows the ship at a fixed offset and switches between three orthographic zoom sizes, with
 * level 1 the closest, resizing the ship's trail to match.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{

    public int zoomLevel { get; private set; }



    private void Awake()
    {
        zoomLevel = 1;
    }


    private void FixedUpdate()
    {
        // Placed 60 units left of the ship on x, at z -10.
        transform.position = GameManager.instance.ship.transform.position + new Vector3(-60, 0, -10);
    }

    public void ZoomIn()
    {
        zoomLevel--;
        if (zoomLevel < 1) zoomLevel = 1;
        
        SetZoomLevel();
    }

    public void ZoomOut()
    {
        zoomLevel++;
        if (zoomLevel > 3) zoomLevel = 3;

        SetZoomLevel();
    }

    /// <summary>
    /// Levels 1, 2 and 3 give sizes 175, 350 and 700, each doubling the visible height. The callers
    /// clamp the level before this runs.
    /// </summary>
    private void SetZoomLevel()
    {
        if (zoomLevel == 1) Camera.main.orthographicSize = 175;
        if (zoomLevel == 2) Camera.main.orthographicSize = 350;
        if (zoomLevel == 3) Camera.main.orthographicSize = 700;

        GameManager.instance.ship.RefreshTrail();
    }
    
}
