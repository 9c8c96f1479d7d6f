/*
 * Drives the game through its jobs one test at a time. Each test starts a run with Begin, or with
 * Repair in the tests that need working engines, and feeds text commands through Do. It then
 * checks the rendered text in Screen, the sound log in Written, and object state read straight
 * from Game, Ship and Item. Expected motion is rebuilt from values captured before a step, plus
 * Pull taken at the new position, and compared with Near and SameTurn. Several tests place the
 * ship or an item directly to force a touch, an escape or a wide separation instead of waiting for
 * it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, in the order of the jobs list.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void BeginLoadsAndStartsTheGame()
    {
        // The trailing newline in the button check pins begin as the only button on the menu.
        Assert.Contains("== MenuScene", Screen);
        Assert.Contains("Buttons: begin\n", Screen);

        Begin();

        Assert.Contains("== GameScene", Screen);
        // A loaded GameScene is not enough on its own; the run must also have registered its space
        // objects.
        Assert.NotEmpty(Game.spaceObjects);
    }

    [Fact]
    public void ShipAndFreeItemsFallByInverseSquarePullHeldItemsStayAndTheCameraFollows()
    {
        Begin();
        SpaceObject junk = Item("Junk 2");
        SpaceObject cat = Item("Cat");
        // These are captured before the step because every expected value below is built from the
        // state one step earlier.
        Vector3 shipAt = Ship.transform.position;
        Vector3 shipVelocity = Ship.velocity;
        Vector3 junkVelocity = junk.velocity;
        Vector3 catAt = cat.transform.position;

        Do("wait 1");

        // Position advances by the velocity from before the step, and only then does the velocity
        // gain Pull evaluated at the new position.
        Near(shipAt + shipVelocity, Ship.transform.position);
        Near(shipVelocity + Pull(Ship.transform.position), Ship.velocity);
        // Free junk follows the same rule as the ship, so the pull applies to every object that is
        // not held.
        Near(junkVelocity + Pull(junk.transform.position), junk.velocity);
        // The held cat stays exactly where it was, so held items take no part in the motion.
        Near(catAt, cat.transform.position);
        // Both facing and rotation follow the pre-step velocity, not the velocity after the pull.
        Near(shipVelocity.normalized, Ship.direction);
        SameTurn(Quaternion.AngleAxis(Mathf.Atan2(shipVelocity.y, shipVelocity.x) * Mathf.Rad2Deg, Vector3.forward), Ship.transform.rotation);
        // The camera keeps a fixed offset from the ship: 60 units to the left and -10 on z.
        Near(Ship.transform.position + new Vector3(-60, 0, -10), Camera.main.transform.position);
    }

    [Fact]
    public void DistanceReadoutCountsFrom200UnitsAndReadsZeroInside()
    {
        Begin();
        // At the start position the readout shows 80.
        Assert.Contains("Text: Black hole distance = 80\n", Screen);

        // Placing the ship at y = 180 is expected to read 0, so that height lies inside the zone
        // that reads zero.
        Ship.transform.position = new Vector3(0, 180, 0);
        Do("wait 1");

        Assert.Contains("Text: Black hole distance = 0\n", Screen);
    }

    [Fact]
    public void InventoryChildrenStartInTheFirstSlotsWithIconsHidden()
    {
        Begin();

        // Cat and Junk 1 start held in slots 1 and 2; the icons of held items are hidden while the
        // ship's stays visible.
        Assert.Contains("Slots: 1 Cat, 2 Junk 1, 3 empty, 4 empty\n", Screen);
        Assert.DoesNotContain("cat icon", Screen);
        Assert.Contains("Icon: ship icon", Screen);
    }

    [Fact]
    public void TouchingAnItemPutsItInTheFirstFreeSlot()
    {
        Begin();
        // Twenty-five steps of drift bring Repair 1 into contact, and it lands in slot 3, the
        // first empty slot.
        Do("wait 25");

        Assert.Contains("Slots: 1 Cat, 2 Junk 1, 3 Repair 1, 4 empty\n", Screen);
        Assert.Contains("Sound: collect\n", Written);
        // Exactly one repair icon line must be listed after collecting.
        Assert.Single(Screen.Split('\n'), line => line.StartsWith("Icon: repair icon"));
    }

    [Fact]
    public void HoverAndClickOutlineASlotAndClickShowsTheEjectButtons()
    {
        Begin();

        Do("hover 1");
        Assert.Contains("1 Cat [outline hover],", Screen);
        // The hover outline goes away on unhover, and with nothing selected no eject buttons are
        // listed.
        Do("unhover 1");
        Assert.Contains("1 Cat,", Screen);
        Assert.Contains("Buttons: \n", Screen);

        Do("click slot 2");
        Assert.Contains("2 Junk 1 (selected) [outline selected],", Screen);
        // Selecting a slot switches the outline style and shows the two eject buttons.
        Assert.Contains("Buttons: forward, backward\n", Screen);
    }

    [Fact]
    public void ThrowingBackwardPushesTheShipAndTheItemIsNotCaughtFor4Seconds()
    {
        Begin();
        SpaceObject junk = Item("Junk 1");
        Do("click slot 2");
        Vector3 shipAt = Ship.transform.position;
        Vector3 shipVelocity = Ship.velocity;
        Vector3 facing = Ship.direction;

        Do("click backward");

        // Throwing backward adds half the facing to the ship velocity, with the next pull on top;
        // for a facing of (1,0,0) that adds (0.5,0,0).
        Near(shipVelocity + facing * 0.5f + Pull(Ship.transform.position), Ship.velocity);
        // The junk is placed 4 units behind the ship's pre-throw position, and its velocity is -4
        // times the facing plus the pull, while its position does not move in that step.
        Near(shipAt - facing * 4, junk.transform.position);
        Near(facing * -4 + Pull(junk.transform.position), junk.velocity);
        Assert.Contains("Sound: eject\n", Written);
        // Slot 2 empties, the buttons go with the selection, and the thrown item's icon is shown
        // again.
        Assert.Contains("Slots: 1 Cat, 2 empty,", Screen);
        Assert.Contains("Buttons: \n", Screen);
        Assert.True(junk.icon.GetComponent<SpriteRenderer>().enabled);

        // Moving the ship far away keeps the junk from touching it while the catch delay runs.
        Ship.transform.position = new Vector3(0, -1000, 0);
        Do("wait 190");
        // A forced overlap 191 steps after the throw must still leave the junk out, while the next
        // one, 202 steps after, must collect it; together they bracket the catch delay.
        junk.transform.position = Ship.transform.position;
        Do("wait 1");
        Assert.DoesNotContain(junk, Game.inventory.items);

        Do("wait 10");
        junk.transform.position = Ship.transform.position;
        Do("wait 1");
        Assert.Contains("Slots: 1 Cat, 2 Junk 1,", Screen);
    }

    [Fact]
    public void RepairTakesThePartsOutOfTheSlotsAndTheWorld()
    {
        // After 140 steps of drift, slots 3 and 4 hold the two repair parts; throwing Junk 1 frees
        // slot 2 so the touching Fuel is collected, which completes the three parts.
        Do("click begin", "wait 140", "click slot 2", "click backward");
        Assert.Contains("Buttons: repair\n", Screen);

        Do("click repair");

        // After the repair, engines is the only button, fuel reads full, and the prompts about
        // broken engines and collecting parts are gone.
        Assert.Contains("Buttons: engines\n", Screen);
        Assert.Contains("Text: Fuel: 100%", Screen);
        Assert.DoesNotContain("The engines are broken", Screen);
        Assert.DoesNotContain("Collect three parts", Screen);
        Assert.Contains("Slots: 1 Cat, 2 empty, 3 empty, 4 empty\n", Screen);
        // Used Fuel is first parked far off at x = -999999; 150 steps later it and the repair
        // parts are gone from Game.spaceObjects, and their icons are gone from the screen.
        Assert.Equal(-999999f, Item("Fuel").transform.position.x);

        Do("wait 150");
        Assert.DoesNotContain(Game.spaceObjects, o => o is Repair || o is Fuel);
        Assert.DoesNotContain("repair icon", Screen);
    }

    [Fact]
    public void EnginesThrustAlongTheFacingAndBurnFuelWhileHeldOrToggled()
    {
        Repair();
        Vector3 velocity = Ship.velocity;

        Do("press engines");
        // One press adds 0.02 times the unit velocity vector plus the pull.
        Near(velocity + velocity.normalized * 0.02f + Pull(Ship.transform.position), Ship.velocity);
        Assert.Contains("engine animation on, engine sound on", Screen);
        Assert.Contains("Sound: engine\n", Written);

        Do("wait 9");
        // After nine further held steps the readout shows 95%.
        Assert.Contains("Text: Fuel: 95%", Screen);

        Do("release engines");
        Assert.Contains("engine animation off, engine sound off", Screen);
        Do("toggle engines");
        Assert.Contains("engine animation on, engine sound on", Screen);
        Do("toggle engines");
        Assert.Contains("engine animation off, engine sound off", Screen);
        // Toggling the engines on and straight back off leaves the readout at 95%.
        Assert.Contains("Text: Fuel: 95%", Screen);
    }

    [Fact]
    public void ScrollZoomsBetween175And700AndWidensTheTrail()
    {
        Begin();

        // Each scroll down doubles the size and each scroll up halves it, held within 175 to 700.
        // From 350, two downs reach 700 and stay there, and two ups from 350 stop at 175; the
        // trail width steps through 4, 5 and 6 along with it.
        Do("scroll down");
        Assert.Contains("Camera size 350, trail width 5\n", Screen);
        Do("scroll down", "scroll down");
        Assert.Contains("Camera size 700, trail width 6\n", Screen);
        Do("scroll up");
        Assert.Contains("Camera size 350, trail width 5\n", Screen);
        Do("scroll up", "scroll up");
        Assert.Contains("Camera size 175, trail width 4\n", Screen);
        Do("scroll down");
        Assert.Contains("Camera size 350, trail width 5\n", Screen);
    }

    [Fact]
    public void EscapeShowsAndHidesThePanel()
    {
        Begin();

        Do("key escape");
        Assert.Contains("Text: Escape menu", Screen);
        Assert.Contains("Buttons: menu\n", Screen);
        // While shown, the panel blocks raycasts.
        Assert.True(Game.escapePanel.blocksRaycasts);

        Do("key escape");
        Assert.DoesNotContain("Escape menu", Screen);
        // Hidden means alpha 0, not interactable and not blocking raycasts.
        Assert.Equal((0f, false, false), (Game.escapePanel.alpha, Game.escapePanel.interactable, Game.escapePanel.blocksRaycasts));
    }

    [Fact]
    public void EscapingWithTheCatAfterARepair()
    {
        Repair();
        // Six hundred steps of held thrust from the repaired state reach an escape, and the time
        // must read 0:1 followed by a single digit.
        Do("press engines", "wait 600");

        Assert.Contains("Text: You escaped the black hole!", Screen);
        Assert.Contains("Text: The cat came with you.", Screen);
        Assert.Contains("Text: You repaired the engines.", Screen);
        Assert.DoesNotContain("never repaired", Screen);
        Assert.DoesNotContain("left the cat", Screen);
        Assert.Matches("Text: 0:1[0-9]\n", Screen);
    }

    [Fact]
    public void EscapingWithoutTheCat()
    {
        Begin();
        Do("click slot 1", "click backward");
        // Throwing the cat away and then placing the ship at x = 2300 ends the run as an escape on
        // the next step.
        Ship.transform.position = new Vector3(2300, 0, 0);
        Do("wait 1");

        Assert.Contains("Text: You escaped the black hole!", Screen);
        Assert.Contains("Text: You left the cat behind.", Screen);
        Assert.Contains("Text: You never repaired the engines.", Screen);
        Assert.DoesNotContain("The cat came", Screen);
        // No time has passed, so the time reads 0:00, and leaving the cat behind plays the cat
        // fail sound.
        Assert.Contains("Text: 0:00\n", Screen);
        Assert.Contains("Sound: cat fail\n", Written);
    }

    [Fact]
    public void FallingInShrinksTheShipIntoTheCentreAndEndsWithNoEngineLineOrTime()
    {
        // Throwing the junk forward slows the ship so that it falls in. The loops cap the wait at
        // 1000 steps until death and 100 more steps until the pop sound.
        Do("click begin", "wait 140", "click slot 2", "click forward", "click repair");
        for (int i = 0; i < 1000 && !Ship.isDead; i++) Do("wait 1");
        int steps = 0;
        for (; steps < 100 && !Written.Contains("Sound: black hole pop"); steps++) Do("wait 1");

        // The pop must come 50 or 51 steps after the ship is marked dead; by then it has shrunk to
        // zero x and y scale at the hole's centre.
        Assert.InRange(steps, 50, 51);

        Assert.Contains("Text: You fell into the black hole.", Screen);
        Assert.DoesNotContain("repaired the engines", Screen);
        Assert.DoesNotContain("escaped", Screen);
        // No time line is shown after falling in.
        Assert.DoesNotContain("Text: 0:", Screen);
        Assert.Contains("Buttons: engines, restart\n", Screen);
        Assert.Contains("Sound: black hole pop\n", Written);
        Near(Game.blackHole.transform.position, Ship.transform.position);
        Near(new Vector3(0, 0, 1), Ship.transform.localScale);
        Near(Vector3.zero, Ship.velocity);
    }

    [Fact]
    public void TheBlackHoleMovesOtherObjectsFarOffAndStopsThem()
    {
        Begin();
        // After 250 steps, Junk 2 has reached the black hole and is parked at x = -999999 with its
        // velocity cleared, and it produces no fall-in ending.
        Do("wait 250");

        SpaceObject junk = Item("Junk 2");
        Assert.Equal(-999999f, junk.transform.position.x);
        Assert.True(junk.velocity.magnitude < 1e-6f);
        Assert.DoesNotContain("fell into", Screen);
    }

    [Fact]
    public void RestartAndMainMenuGoBackToTheMenu()
    {
        Begin();
        Ship.transform.position = new Vector3(2300, 0, 0);
        // Restart is offered once an escape has ended the run.
        Do("wait 1", "click restart");
        Assert.Contains("== MenuScene", Screen);

        Begin();
        Do("key escape", "click menu");
        Assert.Contains("== MenuScene", Screen);
    }

    [Fact]
    public void EachObjectGetsAnIconOfItsTypeAndOnlyTheShipsTurns()
    {
        Begin();
        Do("wait 50");

        // There is one MinimapIcon per space object.
        Assert.Equal(Game.spaceObjects.Count, Object.FindObjectsOfType<MinimapIcon>().Length);
        foreach (SpaceObject spaceObject in Game.spaceObjects)
        {
            // Anything that is not a Ship, Cat, Junk or Fuel is expected to carry the repair icon.
            Sprite expected = spaceObject is Ship ? Game.iconShip : spaceObject is Cat ? Game.iconCat : spaceObject is Junk ? Game.iconJunk : spaceObject is Fuel ? Game.iconFuel : Game.iconRepair;
            Assert.Same(expected, spaceObject.icon.GetComponent<SpriteRenderer>().sprite);
            Assert.Same(spaceObject.transform, spaceObject.icon.transform.parent);
        }

        // The ship's icon turns with the ship, while Junk 2's icon keeps the identity rotation
        // even though the junk itself has turned.
        SameTurn(Ship.transform.rotation, Ship.icon.transform.rotation);
        SameTurn(Quaternion.identity, Item("Junk 2").icon.transform.rotation);
        Assert.NotEqual(1f, Item("Junk 2").transform.rotation.w);
    }

    [Fact]
    public void EffectsShareOneSourceAndTheEngineLoopsOnItsOwn()
    {
        Repair();
        Do("press engines", "click slot 1", "click backward");

        // The last one-shot clip on the shared audioSource is the cat eject, yet engineSource
        // keeps playing the engine clip.
        Assert.Equal("eject cat", SoundManager.instance.audioSource.clip.name);
        Assert.Contains("Sound: eject cat\n", Written);
        Assert.True(SoundManager.instance.engineSource.isPlaying);
        Assert.Equal("engine", SoundManager.instance.engineSource.clip.name);
    }
}
