/*
 * Input glue. UI button handlers forward to the ship's eject and engine methods and to engine
 * repair. Update turns mouse scroll into zoom steps and Escape into showing or hiding the escape
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Controls : MonoBehaviour
{

    public void ClickForward()
    {
        GameManager.instance.ship.EjectObjectForward();
    }
    public void ClickBackward()
    {
        GameManager.instance.ship.EjectObjectBackward();
    }

    public void ClickEngines()
    {
        GameManager.instance.ship.EnginesOn();
    }

    public void ReleaseEngines()
    {
        GameManager.instance.ship.EnginesOff();
    }


    public void ClickRepair()
    {
        GameManager.instance.engine.RepairEngines();
    }


    private void Update()
    {

        // Zoom in/out with mouse
        if (Input.mouseScrollDelta.y < 0)
        {
            // Scrolling down (negative y) zooms out. Each frame with nonzero scroll moves one
            // step, and CameraControl clamps the level.
            GameManager.instance.cameraControl.ZoomOut();
        }
        else if (Input.mouseScrollDelta.y > 0)
        {
            GameManager.instance.cameraControl.ZoomIn();
        }


        // Bring up escape panel
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The panel's interactable flag serves as its shown state. All three CanvasGroup
            // fields are flipped together, so a hidden panel neither shows nor catches clicks.
            if (GameManager.instance.escapePanel.interactable == true)
            {
                GameManager.instance.escapePanel.alpha = 0;
                GameManager.instance.escapePanel.blocksRaycasts = false;
                GameManager.instance.escapePanel.interactable = false;
            }
            else
            {
                GameManager.instance.escapePanel.alpha = 1;
                GameManager.instance.escapePanel.blocksRaycasts = true;
                GameManager.instance.escapePanel.interactable = true;
            }
        }
    }

}
