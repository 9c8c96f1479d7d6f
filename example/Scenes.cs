/*
 * Builds the menu and game scenes when Host loads them, and fills the two tables Example works
 * from. Register only records the builders. Each build starts with Begin, which sets current and
 * empties buttons and commands, so both tables always describe the last scene built. The Add
 * helpers create GameObjects at world positions and attach components, and Named supplies sprites
 * and clips that carry nothing but a name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out the two scenes that the game loads by name, as the editor would: every field that the
/// game's classes read is set here, before Awake. Sprites and sounds are blank, named placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Name of the last scene built. It changes when Host runs a builder at the end of the frame
    /// that asked for the load, not at the LoadScene call.
    /// </summary>
    public static string current;

    // What the pointer can reach: each button's graphic by name, and each command with the graphic
    // it needs and what the scene wires to it.
    public static readonly Dictionary<string, Image> buttons = new Dictionary<string, Image>();
    /// <summary>
    /// Keys are the exact typed commands, such as "click begin" or "hover 2"; Example calls the
    /// action only while Reachable accepts the paired graphic.
    /// </summary>
    public static readonly Dictionary<string, (Image graphic, Action action)> commands = new Dictionary<string, (Image, Action)>();

    public static void Register()
    {
        Host.AddScene("MenuScene", BuildMenu);
        Host.AddScene("GameScene", BuildGame);
    }

    private static void BuildMenu()
    {
        Begin("MenuScene");

        MainMenu menu = Add("Main Menu", null, 0, 0).AddComponent<MainMenu>();
        AddButton("begin", menu.transform, menu.ClickBegin);
    }

    /// <summary>
    /// The ship starts in a slow orbit that falls into the black hole, with the three parts on its
    /// path; the last one meets it with every slot full. A floating junk falls in by itself.
    /// </summary>
    private static void BuildGame()
    {
        Begin("GameScene");

        BlackHole blackHole = Add("Black Hole", null, 0, 0).AddComponent<BlackHole>();
        blackHole.gameObject.AddComponent<CircleCollider2D>().radius = 150;

        Ship ship = AddItem<Ship>("Ship", null, 1000, 0, 20);
        ship.gameObject.AddComponent<Animator>();
        ship.gameObject.AddComponent<TrailRenderer>().startWidth = 4;
        // The ship sits 1000 units to the right of the black hole and starts moving straight up,
        // across the line to it. Repair 1, Repair 2 and Fuel lie on that path 50, 90 and 130 units
        // ahead.
        ship.startingVelocity = new Vector2(0, 0.7f);
        ship.engineThrustAmount = 0.02f;
        ship.fuelAmount = 100;
        ship.fuelDepletionSpeed = 0.5f;
        ship.blackHoleDeathSpeed = 0.02f;

        // Inventory sits far from the play area at (-3000, 3000). Cat and Junk 1 are created at
        // the same point as its children, but items starts as an empty list.
        Inventory inventory = Add("Inventory", null, -3000, 3000).AddComponent<Inventory>();
        inventory.items = new List<SpaceObject>();
        AddItem<Cat>("Cat", inventory.transform, -3000, 3000, 15);
        AddItem<Junk>("Junk 1", inventory.transform, -3000, 3000, 15);
        AddItem<Repair>("Repair 1", null, 1000, 50, 15);
        AddItem<Repair>("Repair 2", null, 1000, 90, 15);
        AddItem<Fuel>("Fuel", null, 1000, 130, 15);
        AddItem<Junk>("Junk 2", null, 0, 450, 15);

        GameObject cameraObject = Add("Main Camera", null, 0, 0);
        cameraObject.AddComponent<Camera>().orthographicSize = 175;
        CameraControl cameraControl = cameraObject.AddComponent<CameraControl>();
        Controls controls = Add("Controls", null, 0, 0).AddComponent<Controls>();

        SoundManager sound = Add("Sound Manager", null, 0, 0).AddComponent<SoundManager>();
        sound.collect = Named<AudioClip>("collect");
        sound.eject = Named<AudioClip>("eject");
        sound.ejectCat = Named<AudioClip>("eject cat");
        sound.collectCat = Named<AudioClip>("collect cat");
        sound.blackHolePop = Named<AudioClip>("black hole pop");
        sound.engine = Named<AudioClip>("engine");
        sound.catFail = Named<AudioClip>("cat fail");
        // Both sources sit on the same object. engineSource is preloaded with the engine clip, and
        // its isPlaying is what Example.Screen reports as the engine sound.
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
        sound.engineSource = sound.gameObject.AddComponent<AudioSource>();
        sound.engineSource.clip = sound.engine;

        Transform canvas = Add("Canvas", null, 0, 0).transform;
        GameManager manager = Add("Game Manager", null, 0, 0).AddComponent<GameManager>();
        manager.inventory = inventory;
        manager.ship = ship;
        manager.blackHole = blackHole;
        manager.blackHoleGravity = 3200;
        manager.gravityMultipler = 1;
        manager.cameraControl = cameraControl;
        // The distance text starts empty, and Screen skips empty texts, so it shows only after the
        // game writes to it.
        manager.blackHoleDistanceText = AddText("Distance", canvas, "");
        manager.iconShip = Named<Sprite>("ship icon");
        manager.iconJunk = Named<Sprite>("junk icon");
        manager.iconRepair = Named<Sprite>("repair icon");
        manager.iconCat = Named<Sprite>("cat icon");
        manager.iconFuel = Named<Sprite>("fuel icon");
        // The icon template is made with Host.Prefab, so it stays outside the scene and gets no
        // messages. The SpriteRenderer and MinimapIcon added to it are what Instantiate copies
        // onto each clone.
        manager.icon = Host.Prefab("Minimap Icon");
        manager.icon.AddComponent<SpriteRenderer>();
        manager.icon.AddComponent<MinimapIcon>();

        manager.inventorySlots = new InventorySlot[4];
        Sprite hover = Named<Sprite>("hover");
        Sprite selected = Named<Sprite>("selected");
        for (int i = 0; i < 4; i++)
        {
            // Slot numbers start at 1, so inventorySlots[0] answers to "hover 1", "unhover 1" and
            // "click slot 1". All three need the slot's own Image, not its Outline child.
            string number = (i + 1).ToString();
            GameObject slotObject = Add("Slot " + number, canvas, 0, 0);
            Image image = slotObject.AddComponent<Image>();
            InventorySlot slot = slotObject.AddComponent<InventorySlot>();
            slot.selectionOutline = Add("Outline", slotObject.transform, 0, 0).AddComponent<Image>();
            slot.hover = hover;
            slot.selected = selected;
            manager.inventorySlots[i] = slot;

            commands["hover " + number] = (image, slot.OnHover);
            commands["unhover " + number] = (image, slot.OnUnhover);
            commands["click slot " + number] = (image, slot.OnClick);
        }

        manager.ejectForwardButton = AddButton("forward", canvas, controls.ClickForward);
        manager.ejectBackwardButton = AddButton("backward", canvas, controls.ClickBackward);

        Engines engines = Add("Engines", canvas, 0, 0).AddComponent<Engines>();
        engines.repairPrompt = AddText("Repair Prompt", canvas, "Collect three parts to repair the engines").gameObject;
        engines.repairButton = AddButton("repair", canvas, controls.ClickRepair);
        // A null click registers the engines graphic without a "click engines" command; the press,
        // release and toggle commands below are added by hand against that graphic.
        engines.engineButton = AddButton("engines", canvas, null);
        // The fuel text is a child of the engines button, so deactivating the button also drops
        // this text from FindObjectsOfType and from the screen.
        engines.fuelText = AddText("Fuel", engines.engineButton.transform, "");
        engines.brokenText = AddText("Broken", canvas, "The engines are broken");
        manager.engine = engines;

        Toggle toggle = engines.engineButton.AddComponent<Toggle>();
        ship.enginesToggle = toggle;
        commands["press engines"] = (buttons["engines"], controls.ClickEngines);
        commands["release engines"] = (buttons["engines"], controls.ReleaseEngines);
        commands["toggle engines"] = (buttons["engines"], () =>
        {
            // isOn flips before EnginesToggle is called, so that method sees the new value if it
            // reads the toggle.
            toggle.isOn = !toggle.isOn;
            ship.EnginesToggle();
        });

        GameObject endObject = Add("End Panel", canvas, 0, 0);
        // This group covers all the end texts and the restart button: alpha 0 removes the texts
        // from Screen, and interactable false refuses "click restart".
        endObject.AddComponent<CanvasGroup>();
        EndPanel endPanel = endObject.AddComponent<EndPanel>();
        endPanel.escapeText = AddText("Escape", endObject.transform, "You escaped the black hole!");
        endPanel.withCatText = AddText("With Cat", endObject.transform, "The cat came with you.");
        endPanel.noCatText = AddText("No Cat", endObject.transform, "You left the cat behind.");
        endPanel.timeText = AddText("Time", endObject.transform, "");
        endPanel.blackHoleText = AddText("Black Hole", endObject.transform, "You fell into the black hole.");
        endPanel.engineText = AddText("Engine", endObject.transform, "You repaired the engines.");
        endPanel.noEngineText = AddText("No Engine", endObject.transform, "You never repaired the engines.");
        AddButton("restart", endObject.transform, manager.Restart);
        manager.endPanel = endPanel;

        GameObject escapeObject = Add("Escape Panel", canvas, 0, 0);
        manager.escapePanel = escapeObject.AddComponent<CanvasGroup>();
        // The escape panel starts hidden and closed. Its Title is not printed, and "click menu" is
        // answered as not reachable until the game changes this group.
        manager.escapePanel.alpha = 0;
        manager.escapePanel.interactable = false;
        manager.escapePanel.blocksRaycasts = false;
        AddText("Title", escapeObject.transform, "Escape menu");
        AddButton("menu", escapeObject.transform, manager.MainMenu);
    }

    private static void Begin(string scene)
    {
        // Emptying the tables drops the previous scene's commands, whose objects Host has already
        // marked destroyed, so a leftover "click begin" is unknown in GameScene.
        current = scene;
        buttons.Clear();
        commands.Clear();
    }

    private static GameObject Add(string name, Transform parent, float x, float y)
    {
        GameObject gameObject = new GameObject(name);
        // Parent is set before position, and position is a world position, so coordinates given
        // here are world ones: Cat at (-3000, 3000) under Inventory at the same point ends with
        // local position (0, 0).
        gameObject.transform.parent = parent;
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    private static T AddItem<T>(string name, Transform parent, float x, float y, float radius) where T : SpaceObject, new()
    {
        GameObject item = Add(name, parent, x, y);
        item.AddComponent<SpriteRenderer>().sprite = Named<Sprite>(name);
        item.AddComponent<CircleCollider2D>().radius = radius;

        T spaceObject = item.AddComponent<T>();
        spaceObject.ejectForce = 5;
        return spaceObject;
    }

    private static Text AddText(string name, Transform parent, string words)
    {
        Text text = Add(name, parent, 0, 0).AddComponent<Text>();
        text.text = words;
        return text;
    }

    private static GameObject AddButton(string name, Transform parent, Action click)
    {
        GameObject button = Add(name, parent, 0, 0);
        // A second button with the same name replaces the first in buttons and, when click is set,
        // in its click command.
        buttons[name] = button.AddComponent<Image>();
        if (click != null) commands["click " + name] = (buttons[name], click);
        return button;
    }

    private static T Named<T>(string name) where T : UnityEngine.Object, new()
    {
        return new T { name = name };
    }
}
