using System;
using System.IO;
using TJ;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty prefs and a scene built by the start's own method, with the store answering unpaid.
/// What the game prints is read back; an exception that a script threw fails the test.
/// </summary>
public abstract class Scene : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly StringWriter errors = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly TextWriter consoleErrors = Console.Error;

    protected Scene()
    {
        Host.Reset();
        TJIap.answersPaid = false;
        Console.SetOut(output);
        Console.SetError(errors);
        Program.BuildScene();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Console.SetError(consoleErrors);
        Assert.Equal("", errors.ToString());
    }

    /// <summary>What was printed since the last call.</summary>
    protected string Printed()
    {
        var text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected static bool Shown(string name) { return GameObject.Find(name) != null; }
    protected static GameManager Manager { get { return GameManager.instance; } }
    protected static Transform Shapes { get { return Game.instance.shapeRoot.transform; } }
    protected static Transform Holes { get { return Game.instance.holeRoot.transform; } }

    /// <summary>Opens level n of the set as a player does, and waits for the pop-in.</summary>
    protected static void Open(int set, int level)
    {
        Host.Tap("levelButton_" + set);
        Host.Tap("levelRoot/" + level);
        Host.Wait(1.1f);
    }

    /// <summary>Drags the current shape onto its hole and waits for the grow (1 s) and the next pop-in (1 s).</summary>
    protected static void Fit()
    {
        Assert.True(Host.Drag("shapeRoot/#0", "holeRoot/#0"));
        Host.Wait(2.1f);
    }

    /// <summary>The answer to the Pay panel's times question.</summary>
    protected static int Answer()
    {
        var factors = Pay().question.text.Split(' ');
        return factors[0].ToInt() * factors[2].ToInt();
    }

    protected static Pay Pay() { return GameObject.Find("pay").GetComponent<Pay>(); }

    protected static void KeyIn(int number)
    {
        Host.Tap("pay/" + number / 10);
        Host.Tap("pay/" + number % 10);
    }
}
