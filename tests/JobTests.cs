/*
 * Plays the game's player-facing jobs end to end, one xUnit fact each, on the fresh scene and
 * empty prefs that Scene sets up before every test. Tests act mostly through Host taps and drags
 * on objects found by name or path, Host waits in game seconds and Host steps, plus a few direct
 * calls such as Title.instance.Pay or SoundManager methods. They check which objects are shown,
 * the state scripts hold, and printed lines, where ♪ marks a sound and a bracketed tag an ad, SDK,
 * store, toast or quit. Printed() also empties the captured output, so a test often calls it first
 * to drop earlier lines.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of ../shared/JOBS.md, run as a player runs it.</summary>
public class JobTests : Scene
{
    [Fact]
    public void StartOpensTitleWithMusicBannerAndSdk()
    {
        Assert.True(Shown("Title"));
        Assert.False(Shown("Level") || Shown("Game") || Shown("Finish"));
        // The AudioSource here reports playing only while it loops or in the frame Play ran, so
        // this holds for music that loops or has just started.
        Assert.True(SoundManager.instance.bgAudio.isPlaying);
        var printed = Printed();
        Assert.Contains("♪ Audio/BG", printed);
        Assert.Contains("[ad] banner", printed);
        Assert.Contains("[sdk] set up", printed);
    }

    [Fact]
    public void SoundButtonMutesUnmutesAndSwapsItsIcon()
    {
        Host.Tap("soundOn");
        // Only one of soundOn and soundOff is shown at a time, so each tap names the icon that is
        // on screen now.
        Assert.Equal(0, Manager.Volume);
        Assert.Equal(0, SoundManager.instance.bgAudio.volume);
        Assert.True(Shown("soundOff"));
        Assert.False(Shown("soundOn"));
        Host.Tap("soundOff");
        Assert.Equal(1, PlayerPrefs.GetFloat("Volume"));
        Assert.Equal(1, SoundManager.instance.bgAudio.volume);
        Assert.True(Shown("soundOn"));
        Assert.False(Shown("soundOff"));
    }

    [Fact]
    public void LevelSetButtonSetsTheSetAndOpensLevelSelect()
    {
        Host.Tap("levelButton_3");
        Assert.Equal(LevelType.Level_3, Manager.CurrentLevelType);
        Assert.True(Shown("Level"));
        Assert.False(Shown("Title"));
    }

    [Fact]
    public void TitleButtonsPulseAndTheTapHintShowsOnlyTheFirstTime()
    {
        // At 0.6 s the pulse has grown the button past scale 1; by 1.8 s the tap hint point is up.
        Host.Wait(0.6f);
        Assert.True(Title.instance.levelButton_1.transform.localScale.x > 1);
        Host.Wait(1.2f);
        Assert.True(Shown("point"));
        Host.Tap("levelButton_1");
        Host.Tap("Back");
        Host.Wait(6);
        Assert.False(Shown("point"));
    }

    [Fact]
    public void LevelSelectShowsSixteenNumberedButtonsAndBackReturnsToTitle()
    {
        Host.Tap("levelButton_1");
        var root = Level.instance.levelRoot.transform;
        Assert.Equal(16, root.childCount);
        for (int i = 0; i < 16; i++)
        {
            var item = root.GetChild(i).GetComponent<LevelItem>();
            Assert.Equal((i + 1).ToString(), item.levelNum.text);
            // Item i reads the number i + 1, e.g. child 0 reads "1", and only the first item
            // carries the hint on a first visit.
            Assert.Equal(i == 0, item.point.activeSelf);
        }
        Host.Tap("Back");
        Assert.True(Shown("Title"));
        Host.Tap("levelButton_1");
        Assert.False(Shown("point"));
    }

    [Fact]
    public void OpeningALevelSpawnsItsFirstStepThatPopsIn()
    {
        Host.Tap("levelButton_2");
        Host.Tap("levelRoot/5");
        Assert.True(Shown("Game"));
        Assert.False(Shown("Level"));
        // The first step is the level entry whose showTime is "0" and type is "1"; its colour and
        // shape must match the spawned DragItem's.
        var first = Array.Find(Game.instance.ReadLevel(), i => i.showTime == "0" && i.type == "1");
        var shape = Shapes.GetChild(0).GetComponent<DragItem>();
        Assert.Equal((first.shapeColor.ToInt(), first.shape.ToInt()), (shape.shapeColor, shape.shape));
        // Origin x is pos.x * 450 - 900, e.g. pos.x 2 gives 0 and pos.x 4 gives 900.
        Assert.Equal(first.pos.ToVec2().x * 450 - 900, shape.originPos.x);
        Assert.StartsWith("circlesHole ", Game.instance.circlesHole[0].name);
        Assert.Equal(1, Holes.childCount);
        // The shape can't be pressed during the one-second pop-in; 1.1 s is just past it.
        Assert.False(shape.canPress);
        Host.Wait(1.1f);
        Assert.True(shape.canPress);
    }

    [Fact]
    public void EveryLevelOfEverySetPlaysToItsFinishAndSaysEachShape()
    {
        // 3 sets of 16 levels, 48 in all, each expected to finish after exactly two fits.
        for (int set = 1; set <= 3; set++)
            for (int level = 1; level <= 16; level++)
            {
                Open(set, level);
                for (int step = 0; step < 2; step++)
                {
                    var shape = Shapes.GetChild(0).GetComponent<DragItem>();
                    Printed();
                    Fit();
                    // The trailing newline pins the whole name, e.g. colour 3 and shape 2 must
                    // print "♪ Audio/32" and nothing longer.
                    Assert.Contains("♪ Audio/" + shape.shapeColor + shape.shape + "\n", Printed());
                }
                Assert.True(Shown("Finish"), "Level_" + set + "/Level_" + level);
                Host.Tap("BackToMain");
            }
    }

    [Fact]
    public void PressSaysTheShapeADropElsewhereGoesBackAndTheLastFitFinishes()
    {
        Host.Tap("levelButton_1");
        Host.Tap("levelRoot/2");
        var shape = Shapes.GetChild(0).GetComponent<DragItem>();
        // A drag made right after opening, with no wait for the pop-in, leaves the hole in place.
        Host.Drag("shapeRoot/#0", "holeRoot/#0");
        Assert.Equal(1, Holes.childCount);
        Host.Wait(3.9f);
        // Left alone for 3.9 s, the shape drifts to within 5 units of 850 left of its origin.
        Assert.True(Math.Abs(shape.transform.localPosition.x - (shape.originPos.x - 850)) < 5);
        Printed();
        Host.Tap("shapeRoot/#0");
        Assert.Contains("♪ Audio/" + shape.shapeColor + shape.shape, Printed());
        Host.Drag("shapeRoot/#0", "0,0");
        Assert.True(Math.Abs(shape.transform.localPosition.y - shape.originPos.y) < 1);
        Assert.Equal(1, Holes.childCount);
        Assert.True(Host.Drag("shapeRoot/#0", "holeRoot/#0"));
        Assert.Contains("♪ Audio/match", Printed());
        Assert.Equal(0, Holes.childCount);
        // A fitted shape moves under bgRoot and its hole is removed; 2.1 s later ShowTime is 1 and
        // the second shape is out.
        Assert.Equal(Game.instance.bgRoot.transform, shape.transform.parent);
        Host.Wait(2.1f);
        Assert.Equal(1, Game.instance.ShowTime);
        Assert.Equal(1, Shapes.childCount);
        Assert.False(Shown("Finish"));
        Fit();
        Assert.True(Shown("Finish"));
    }

    [Fact]
    public void LevelOneShowsTheGuideAtOnceAndADragRemovesIt()
    {
        Open(1, 1);
        Assert.True(Game.instance.isMovePausing);
        Assert.True(Game.instance.guide);
        Host.Drag("shapeRoot/#0", "0,0");
        Assert.False(Game.instance.guide);
        Assert.False(Game.instance.isMovePausing);
    }

    [Fact]
    public void FinishSavesTheLevelShowsStarsPraiseAndAdsAndPlaysTheNext()
    {
        Open(1, 2);
        Fit();
        Printed();
        Fit();
        Assert.True(Shown("Finish"));
        // The pass is saved as Level_<set>_<level> = 1, here Level_1_2.
        Assert.Equal(1, PlayerPrefs.GetInt("Level_1_2"));
        Assert.Equal("第2关", Finish.instance.levelNum.text);
        var printed = Printed();
        Assert.Matches("♪ Audio/(太厉害了|太棒了|真厉害|真棒|真聪明|耶)", printed);
        Assert.Contains("[ad] banner ShouYe", printed);
        Assert.Contains("[ad] full-screen ad", printed);
        Host.Wait(1.5f);
        Assert.Equal(1, Finish.instance.star_3.transform.localScale.x);
        Host.Tap("playBtn");
        Assert.True(Shown("Game"));
        Assert.Equal(3, Manager.CurrentLevel);
    }

    [Fact]
    public void PausePanelShowsTheLevelBrowsesAndCloseRestoresIt()
    {
        // Level 2 is marked passed beforehand so its star shows; level 1 has no mark, so browsing
        // to it hides the star.
        PlayerPrefs.SetInt("Level_1_2", 1);
        Open(1, 2);
        Host.Tap("Pause");
        var pause = Game.instance.pausePanel.GetComponent<PausePanel>();
        Assert.Equal("第2关", pause.levelNum.text);
        Assert.True(pause.star_1.activeSelf);
        Host.Tap("pausePanel/Last");
        Assert.Equal("第1关", pause.levelNum.text);
        Assert.False(pause.star_1.activeSelf);
        Host.Tap("pausePanel/Close");
        Assert.False(Shown("pausePanel"));
        Assert.Equal(2, Manager.CurrentLevel);
        Host.Tap("Pause");
        Host.Tap("pausePanel/BackToMain");
        Assert.True(Shown("Title"));
        Assert.False(Shown("Game") || Shown("pausePanel"));
    }

    [Fact]
    public void RightAnswerAsksTheStoreWhichAnswersUnpaid()
    {
        Title.instance.Pay();
        Assert.True(Shown("pay"));
        Printed();
        // Scene makes the store answer unpaid, so a right answer ends in a failure toast, and
        // neither UnlockLevel nor NoAD is set.
        KeyIn(Answer());
        var printed = Printed();
        Assert.Contains("[store] purchase 关卡全解锁", printed);
        Assert.Contains("[toast] 购买失败", printed);
        Assert.False(Shown("pay"));
        Assert.False(Manager.UnlockLevel);
        Assert.False(Manager.NoAD);
    }

    [Fact]
    public void AfterTenMinutesTheEyeRestReminderShowsAndCloseRestartsTheClock()
    {
        var hint = GameObject.Find("Hint").GetComponent<Hint>();
        Host.Wait(1);
        Assert.Equal(0, hint.GetComponent<CanvasGroup>().alpha);
        // Moving the start time ten minutes back makes the reminder fade in within 0.6 s.
        Manager.StartTime = DateTime.Now.AddMinutes(-10);
        Host.Wait(0.6f);
        Assert.Equal(1, hint.GetComponent<CanvasGroup>().alpha);
        Assert.Contains("10分钟", hint.tip.text);
        Host.Tap("Hint/Close");
        Assert.Equal(0, hint.GetComponent<CanvasGroup>().alpha);
        Assert.False(Manager.isHintShowing);
        Assert.True((DateTime.Now - Manager.StartTime).TotalMinutes < 1);
    }

    [Fact]
    public void EscapeQuitsTheProgram()
    {
        Host.Run(new StringReader("key escape\ntap levelButton_1\n"));
        Assert.Contains("[app] quit", Printed());
        // Title still being shown proves that the tap after the escape line was not carried out.
        Assert.True(Shown("Title"));
    }

    [Fact]
    public void UnlockAllOpensEveryLevel()
    {
        UIManager.instance.UnlockAll();
        Host.Tap("levelButton_1");
        for (int i = 0; i < 16; i++)
            Assert.False(Level.instance.levelRoot.GetChild(i).GetComponent<LevelItem>().locking.activeSelf);
    }

    [Fact]
    public void EffectsOverlapFinishedOnesGoAndMusicPausesGoesOnAndStops()
    {
        var sound = SoundManager.instance;
        sound.PlaySound("match");
        sound.PlaySound("32");
        Assert.Equal(2, sound.audios.Count);
        Assert.NotSame(sound.audios[0], sound.audios[1]);
        Host.Step();
        Host.Step();
        // Non-looping sources here finish a frame after Play, so after two steps the effect list
        // is empty.
        Assert.Empty(sound.audios);
        sound.PauseBG();
        Assert.False(sound.bgAudio.isPlaying);
        sound.ContinueBG();
        Assert.True(sound.bgAudio.isPlaying);
        sound.StopBG();
        Host.Step();
        Assert.True(sound.bgAudio == null);
    }
}
