/*
 * Pins down the rules behind the job tests with the same command-driven harness, often by forcing
 * an unusual state directly (a cloned item, an almost empty tank, zero gravity) and then stepping
 * the game. Each test checks the visible text in Screen and, where it matters, the sound log in
 * Written.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void FullSlotsLeaveATouchedItemFloatingAndRepairWantsExactlyThreeParts()
    {
        // After 140 steps all four slots are full and the ship touches Fuel, yet Fuel stays out,
        // and two repair parts alone do not offer repair.
        Do("click begin", "wait 140");
        SpaceObject fuel = Item("Fuel");

        Assert.Contains("Slots: 1 Cat, 2 Junk 1, 3 Repair 1, 4 Repair 2\n", Screen);
        Assert.True(Ship.aCollider2D.IsTouching(fuel.aCollider2D));
        Assert.Contains("Icon: fuel icon", Screen);
        Assert.DoesNotContain("repair", Screen.Split('\n').First(line => line.StartsWith("Buttons:")));

        // Freeing slot 2 lets the still-touching Fuel in, which makes three parts and shows
        // repair.
        Do("click slot 2", "click backward");
        Assert.Contains("Slots: 1 Cat, 2 Fuel,", Screen);
        Assert.Contains("Buttons: repair\n", Screen);

        Do("click slot 1", "click backward");
        // A cloned Fuel dropped on the ship fills the freed slot 1; with four parts held, the
        // repair button disappears.
        GameObject extra = Object.Instantiate(fuel.gameObject);
        extra.transform.position = Ship.transform.position;
        Do("wait 1");
        Assert.Contains("Slots: 1 Fuel(Clone), 2 Fuel,", Screen);
        Assert.Contains("Buttons: \n", Screen);
    }

    [Fact]
    public void TheSelectedSlotIgnoresHoverUntilAnotherIsClicked()
    {
        Begin();

        Do("click slot 1", "hover 1", "unhover 1");
        // Hover and unhover leave the selected outline in place.
        Assert.Contains("1 Cat (selected) [outline selected],", Screen);

        Do("hover 2", "click slot 2");
        // Clicking slot 2 moves the selection even though slot 2 was hovered first.
        Assert.Contains("1 Cat, 2 Junk 1 (selected) [outline selected],", Screen);
    }

    [Fact]
    public void ThrowingForwardSlowsTheShipAndTheCatHasItsOwnSounds()
    {
        Begin();
        SpaceObject cat = Item("Cat");
        Do("click slot 1");
        Vector3 shipVelocity = Ship.velocity;
        Vector3 facing = Ship.direction;

        Do("click forward");

        // A forward throw takes half the facing off the ship velocity and sends the cat with 5
        // times the facing.
        Near(shipVelocity - facing * 0.5f + Pull(Ship.transform.position), Ship.velocity);
        Near(facing * 5 + Pull(cat.transform.position), cat.velocity);
        Assert.Contains("Sound: eject cat\n", Written);

        Ship.transform.position = new Vector3(0, -1000, 0);
        // The cat is caught 202 steps after the throw and plays its own collect sound.
        Do("wait 201");
        cat.transform.position = Ship.transform.position;
        Do("wait 1");
        Assert.Contains("Slots: 1 Cat,", Screen);
        Assert.Contains("Sound: collect cat\n", Written);
    }

    [Fact]
    public void WithNoFuelLeftTheEnginesGiveNoThrustAndGoQuiet()
    {
        Repair();
        // With 0.3 fuel the readout shows 0%, velocity changes only by the pull, and the engine
        // animation and sound stay off.
        Ship.fuelAmount = 0.3f;
        Vector3 velocity = Ship.velocity;

        Do("press engines");

        Near(velocity + Pull(Ship.transform.position), Ship.velocity);
        Assert.Contains("Text: Fuel: 0%", Screen);
        Assert.Contains("engine animation off, engine sound off", Screen);
    }

    [Fact]
    public void AnItemThatIsNotHeldIsNotRemoved()
    {
        Begin();

        // Removing an item that is not held returns null, and both held items stay.
        Assert.Null(Game.inventory.RemoveFromInventory(Item("Fuel")));
        Assert.Equal(2, Game.inventory.items.Count);
    }

    [Fact]
    public void OnlyOneEndingFires()
    {
        Begin();
        Do("click slot 1", "click backward");
        Ship.transform.position = new Vector3(2300, 0, 0);

        // The escape state lasts for 50 steps, but cat fail is logged only once.
        Do("wait 50");

        Assert.Single(Written.Split('\n'), line => line == "Sound: cat fail");
    }

    [Fact]
    public void TheEndTimeShowsMinutesAndTwoDigitSeconds()
    {
        Begin();
        // Zero gravity and zero velocity hold the ship in place, so 3050 steps pass without any
        // ending.
        Game.blackHoleGravity = 0;
        Ship.velocity = Vector3.zero;

        Do("wait 3050");
        Assert.DoesNotContain("escaped", Screen);
        Ship.transform.position = new Vector3(2300, 0, 0);
        Do("wait 1");

        // With 3051 steps in all before the escape, the time reads 1:01, with the seconds shown as
        // two digits.
        Assert.Contains("Text: 1:01\n", Screen);
    }
}
