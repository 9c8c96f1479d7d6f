/*
 * Scene-wide hub reached through the static instance set in Awake. It holds references to the
 * ship, inventory, slots, engines, black hole, camera, panels and minimap sprites, plus the list
 * that every SpaceObject joins at Start. Each frame it measures the ship's distance to the black
 * hole and updates the readout. Once the ship is far enough, it ends the game as a win with or
 * without the cat. The scene buttons load the menu scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public GameObject junkObject;
    public GameObject icon;

    public Inventory inventory;
    public InventorySlot[] inventorySlots;
    public Ship ship;
    public Engines engine;
    /// <summary>
    /// Filled by SpaceObject.Start and pruned by SpaceObject.DestroyAfterDelay. Objects moved away
    /// by the black hole stay listed.
    /// </summary>
    public List<SpaceObject> spaceObjects;
    public GameObject ejectForwardButton;
    public GameObject ejectBackwardButton;
    public BlackHole blackHole;

    public float blackHoleGravity;
    public float gravityMultipler;

    public CameraControl cameraControl;
    public EndPanel endPanel;

    public Text blackHoleDistanceText;
    private float blackHoleDistance;

    private bool hasEnded;

    public CanvasGroup escapePanel;


    // Spaceobject icons, has to be somewhere, why not here?
    public Sprite iconShip;
    public Sprite iconJunk;
    public Sprite iconRepair;
    public Sprite iconCat;
    public Sprite iconFuel;



    private void Awake()
    {
        // Set in Awake so other components' Start methods can use it. spaceObjects is created here
        // for the same reason.
        instance = this;

        spaceObjects = new List<SpaceObject>();

        ejectForwardButton.SetActive(false);
        ejectBackwardButton.SetActive(false);
    }

    private void Update()
    {
        DetermineBlackHoleDistance();

        CheckWinConditions();
    }

    private void DetermineBlackHoleDistance()
    {
        blackHoleDistance = Vector2.Distance(ship.transform.position, blackHole.transform.position);

        // The displayed value counts from 200 units out and is scaled by 0.1, so 1200 units shows
        // "100". The clamp comes first, so inside 200 units it reads 0.
        if (blackHoleDistance < 200f) blackHoleDistance = 200f;

        blackHoleDistanceText.text = "Black hole distance = " + ((blackHoleDistance - 200f) * .1f).ToString("0");
    }


    private void CheckWinConditions()
    {
        // hasEnded makes the end panel open only once. Without it, the win method would run every
        // frame past the threshold.
        if (hasEnded) return;

        // A distance of 2200 units corresponds to a readout of (2200 - 200) * 0.1 = 200.
        if (blackHoleDistance > 2200f)
        {
            // Only a Cat held in the inventory counts; one floating nearby does not.
            foreach (SpaceObject item in inventory.items)
            {
                if (item is Cat)
                {
                    endPanel.WinWithCat();
                    hasEnded = true;
                    return;
                }
            }

            endPanel.WinNoCat();

            hasEnded = true;
            
        }
            

    }

    // Button functions

    public void Restart()
    {
        SceneManager.LoadScene("MenuScene");
    }
    public void MainMenu()
    {
        SceneManager.LoadScene("MenuScene");
    }




}
