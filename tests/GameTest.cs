using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes as the start command does; commands go in as a player types them.
/// </summary>
public abstract class GameTest
{
    private readonly StringWriter console = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(console);
        Example.Start();
    }

    protected static GameManager Game
    {
        get { return GameManager.instance; }
    }

    protected static Ship Ship
    {
        get { return GameManager.instance.ship; }
    }

    protected static string Screen
    {
        get { return Example.Screen(); }
    }

    /// <summary>
    /// What the stand-in's sound device and Debug.Log have written.
    /// </summary>
    protected string Written
    {
        get { return console.ToString(); }
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.Null(Example.Run(command));
    }

    protected static void Begin()
    {
        Do("click begin", "wait 2");
    }

    /// <summary>
    /// Two parts are picked up on the way, a junk is thrown to make room for the third.
    /// </summary>
    protected static void Repair()
    {
        Do("click begin", "wait 140", "click slot 2", "click backward", "click repair");
    }

    protected static SpaceObject Item(string name)
    {
        return Game.spaceObjects.First(o => o.name == name);
    }

    protected static Vector3 Pull(Vector3 at)
    {
        Vector3 toHole = Game.blackHole.transform.position - at;
        return toHole.normalized / (toHole.magnitude * toHole.magnitude) * 3200;
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 2e-4);
        Assert.Equal(expected.y, actual.y, 2e-4);
        Assert.Equal(expected.z, actual.z, 2e-4);
    }

    protected static void SameTurn(Quaternion expected, Quaternion actual)
    {
        float dot = expected.x * actual.x + expected.y * actual.y + expected.z * actual.z + expected.w * actual.w;
        Assert.Equal(1, Math.Abs(dot), 4);
    }
}
