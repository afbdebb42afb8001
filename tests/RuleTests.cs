/*
 * Checks the game rules that the jobs depend on, grouped by topic: when a shape fits a hole, the
 * set-two fade, which levels are locked or marked passed, how far Last, Next and Restart go, when
 * Continue reloads, how the Pay quiz treats misses and a paid answer, and when the idle guide
 * appears. Like JobTests it builds on Scene and drives the game through Host. It also writes
 * fields directly, such as a hole's shape or a current level past 16, to reach cases a player
 * can't easily set up.
 */
using System;
using TJ;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on, related cases grouped.</summary>
public class RuleTests : Scene
{
    [Fact]
    public void AShapeFitsOnlyItsOwnHoleAndOnlyWhileHeld()
    {
        Open(1, 1);
        var shape = Shapes.GetChild(0).GetComponent<DragItem>();
        var hole = Holes.GetChild(0).GetComponent<DragItem>();
        var holeAt = hole.transform.position;
        Host.Drag("holeRoot/#0", "0,0");
        Assert.Equal(holeAt, hole.transform.position);

        shape.transform.position = holeAt;
        Host.Step();
        shape.transform.localPosition = shape.originPos;
        Host.Step();
        // Set onto the hole outside a drag and then set back, the shape doesn't fit: fitting needs
        // a held shape.
        Assert.Equal(1, Holes.childCount);

        // Each change makes the hole differ from the shape in one field only: shape, colour or
        // size.
        Action<DragItem>[] otherHoles = { h => h.shape++, h => h.shapeColor++, h => h.size++ };
        foreach (var change in otherHoles)
        {
            change(hole);
            Host.Drag("shapeRoot/#0", "holeRoot/#0");
            Assert.Equal(1, Holes.childCount);
            // A mismatch leaves the hole and sends the shape back to its origin; the tuple line
            // after it then copies all three fields back from the shape.
            Assert.Equal(shape.originPos, shape.transform.localPosition);
            (hole.shape, hole.shapeColor, hole.size) = (shape.shape, shape.shapeColor, shape.size);
        }
        Host.Drag("shapeRoot/#0", "holeRoot/#0");
        Assert.Equal(0, Holes.childCount);
    }

    [Fact]
    public void AFittedShapeFadesInSetTwoOnly()
    {
        Open(1, 2);
        Fit();
        // Alpha is 1 in set 1 and 0 in set 2, read after Fit's 2.1 s wait.
        Assert.Equal(1, Game.instance.bgRoot.GetChild(0).GetComponent<Image>().color.a);
        Host.Tap("Pause");
        Host.Tap("pausePanel/BackToMain");
        Open(2, 2);
        Fit();
        Assert.Equal(0, Game.instance.bgRoot.GetChild(0).GetComponent<Image>().color.a);
    }

    [Fact]
    public void LocksOpenLevelsOneToThreeAndPassMarksBelongToTheirSet()
    {
        Open(2, 5);
        Fit();
        Fit();
        Assert.True(PlayerPrefs.HasKey("Level_2_5"));
        Host.Tap("BackToMain");
        foreach (var set in new[] { 1, 2 })
        {
            Host.Tap("levelButton_" + set);
            for (int i = 0; i < 16; i++)
            {
                var item = Level.instance.levelRoot.GetChild(i).GetComponent<LevelItem>();
                bool passed = set == 2 && i == 4;
                Assert.Equal(passed, item.pass.activeSelf);
                // Levels 1 to 3 (index 0 to 2) are open in both sets; in set 2, index 4 is passed
                // and so unlocked, while in set 1 it stays locked.
                Assert.Equal(i >= 3 && !passed, item.locking.activeSelf);
            }
            Host.Tap("Back");
        }
    }

    [Fact]
    public void FinishBrowsesWithinOneAndThreeOrSixteenAndPastSixteenReturnsToTitle()
    {
        Open(1, 1);
        Fit();
        Fit();
        Host.Tap("Last");
        Assert.Equal(1, Manager.CurrentLevel);
        for (int i = 0; i < 4; i++) Host.Tap("Next");
        // Four Nexts from level 1 stop at 3 while locked; with all unlocked, 15 more stop at 16.
        Assert.Equal(3, Manager.CurrentLevel);
        Manager.UnlockLevel = true;
        for (int i = 0; i < 15; i++) Host.Tap("Next");
        Assert.Equal(16, Manager.CurrentLevel);

        Manager.CurrentLevel = 17;
        Host.Tap("Last");
        Assert.Equal(15, Manager.CurrentLevel);
        Manager.CurrentLevel = 17;
        Host.Tap("Restart");
        Assert.Equal(16, Manager.CurrentLevel);
        Assert.True(Shown("Game"));
        Host.Wait(1.1f);

        Fit();
        Fit();
        Host.Tap("playBtn");
        Assert.Equal(17, Manager.CurrentLevel);
        Assert.True(Shown("Title"));
    }

    [Fact]
    public void PauseNextStopsAtThreeAndContinueReloadsOnlyAChangedLevel()
    {
        Open(1, 2);
        var first = Shapes.GetChild(0);
        Host.Tap("Pause");
        Host.Tap("pausePanel/Continue");
        Assert.Same(first, Shapes.GetChild(0));
        Host.Tap("Pause");
        Host.Tap("pausePanel/Next");
        Host.Tap("pausePanel/Next");
        Assert.Equal(3, Manager.CurrentLevel);
        Host.Tap("pausePanel/Continue");
        Assert.NotSame(first, Shapes.GetChild(0));
        Assert.False(Shown("pausePanel"));
        first = Shapes.GetChild(0);
        Host.Tap("Pause");
        Host.Tap("pausePanel/Restart");
        Assert.NotSame(first, Shapes.GetChild(0));
        Assert.Equal(3, Manager.CurrentLevel);
    }

    [Fact]
    public void AWrongAnswerFlashesAndClearsAndTheThirdMissDrawsANewQuestion()
    {
        Title.instance.Pay();
        var pay = Pay();
        for (int miss = 1; miss <= 3; miss++)
        {
            KeyIn(Answer() + 1);
            // Answer + 1 is keyed as two digits, e.g. 43 for an answer of 42, and shows in red for
            // a moment.
            Assert.Equal(2, pay.answer.text.Length);
            Assert.True(pay.answer.color.r > 0);
            Host.Wait(1);
            Assert.Equal("", pay.answer.text);
            // failTimes runs 1, 2, then 0, as the third miss starts over.
            Assert.Equal(miss % 3, pay.failTimes);
        }
        Assert.False(Manager.UnlockLevel);
        Host.Tap("pay/Close");
        Assert.False(Shown("pay"));
    }

    [Fact]
    public void APaidPurchaseUnlocksAllRemovesTheFullScreenAdAndRunsTheRefresh()
    {
        TJIap.answersPaid = true;
        Host.Tap("levelButton_1");
        Level.instance.Pay();
        KeyIn(Answer());
        Assert.True(Manager.UnlockLevel);
        Assert.True(Manager.NoAD);
        Assert.Contains("[toast] 购买成功", Printed());
        Assert.False(Level.instance.levelRoot.GetChild(15).GetComponent<LevelItem>().locking.activeSelf);
        Host.Tap("levelRoot/16");
        Host.Wait(1.1f);
        Fit();
        Fit();
        Assert.True(Shown("Finish"));
        Assert.DoesNotContain("full-screen", Printed());
    }

    [Fact]
    public void IdleForFifteenSecondsPausesMovementAndLoopsTheGuideUntilADrag()
    {
        Open(1, 12);
        var shape = Shapes.GetChild(0);
        Host.Wait(13.5f);
        // In level 12 there is no guide at 13.5 s of idling, and there is a guide with paused
        // movement by 14.5 s.
        Assert.False(Game.instance.guide);
        Host.Wait(1);
        var guide = Game.instance.guide;
        Assert.True(guide);
        Assert.True(Game.instance.isMovePausing);
        var at = shape.transform.localPosition;
        Host.Wait(2.6f);
        Assert.Equal(at, shape.transform.localPosition);
        var toHole = Holes.GetChild(0).transform.localPosition - guide.transform.localPosition;
        // 2.6 s later the shape hasn't moved, and the guide sits on the hole to within 0.01 summed
        // over x and y.
        Assert.True(Math.Abs(toHole.x) + Math.Abs(toHole.y) < 0.01);
        Host.Wait(1);
        Assert.False(guide);
        // A second later the first guide object is gone and a new one is up, so the loop has
        // started over.
        Assert.True(Game.instance.guide);
        Host.Drag("shapeRoot/#0", "0,0");
        Assert.False(Game.instance.guide);
        Host.Wait(0.5f);
        Assert.NotEqual(shape.GetComponent<DragItem>().originPos, shape.transform.localPosition);

        var held = shape.GetComponent<DragItem>();
        held.OnBeginDrag(new PointerEventData());
        Host.Wait(14.6f);
        // A shape held with OnBeginDrag and never released still gets the guide after 14.6 s.
        Assert.True(Game.instance.guide);
        Host.Wait(2.8f);
        held.transform.position = Holes.GetChild(0).position;
        Host.Wait(1.2f);
        Assert.False(Game.instance.guide);
    }
}
