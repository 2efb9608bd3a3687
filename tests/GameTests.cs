/*
 * End-to-end checks of bowling play, each driven by typed commands ("click", "roll", "wait",
 * "multi") sent through Run after BootMain has saved chosen values and launched into the main
 * menu. Each assertion reads the scene, UI text and sprites, or the PlayerInfo, GameManager and
 * Game singletons. Throw rolls at the listed pins and then waits 1.6 seconds, and StartStage waits
 * 5.2 seconds until the first ball can be thrown. Each command acts on the state the previous one
 * left, so the order of steps matters. The last two tests skip the engine and check Score's frame
 * arithmetic through Frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using bowling;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests share static engine state, so they depend on the assembly-wide setting in PlayerTest
/// that turns off parallel runs.
/// </summary>
public class GameTests : PlayerTest
{
    [Fact]
    public void AStageIsPlayedToItsClearedEnd()
    {
        BootMain();
        StartStage(1);
        // A perfect game takes 12 balls: nine strikes plus three in the tenth frame. Eleven are
        // thrown here, and the twelfth is rolled without the wait so its notice and icons can be
        // read before the stage ends.
        for (int ball = 0; ball < 11; ball++)
            Throw(AllPins);
        // After eleven strikes, pin1's UI image is expected to be enabled again for the last ball.
        Assert.True(Under("stageUI", "pin1").GetComponent<UnityEngine.UI.Image>().enabled);
        Run("roll " + AllPins);
        // The tenth frame shows its three marks, then the running total after the bar.
        Assert.Equal("X X X|300", TextOf("stageUI", "p1frame10"));
        Assert.Equal("STRIKE", TextOf("pinStateNotice", "txtState"));
        // Twelve icons with the perfect sprite means one icon for each strike.
        Assert.Equal(12, Find("iconParents").GetComponentsInChildren<UnityEngine.UI.Image>().Count(i => i.sprite.name == "sprPerfectOn"));
        Run("wait 1.6");
        Assert.Equal("StageScene", Scene);
        Assert.Equal((1, 4), (PlayerInfo.Instance.clearLevel, PlayerInfo.Instance.getClearGrade(1)));
    }

    /// <summary>
    /// Pins 1 to 3 fall on the first ball, so pins 1 and 2 are gone and pin 4 still stands.
    /// </summary>
    [Fact]
    public void TheSecondBallOfAFrameMeetsThePinsLeftStanding()
    {
        BootMain();
        StartStage(1);
        Throw("1 2 3");
        Assert.False(Find("Pin 1").activeSelf);
        Assert.True(Find("Pin 4").activeSelf);
        Assert.False(Under("stageUI", "pin2").GetComponent<UnityEngine.UI.Image>().enabled);
        Run("click IngameUI pause");
        Assert.True(Shown("PausePopup") && !Find("ballSelectButton").activeSelf);
        Run("click PausePopup continueGame");
        Throw("4");
        // "3 1|4" traces as a first ball of 3, a second ball of 1 (only pin 4 of the standing
        // pins), and a frame total of 4.
        Assert.Equal("3 1|4", TextOf("stageUI", "p1frame1"));
        Assert.Equal("1 PIN", TextOf("pinStateNotice", "txtState"));
    }

    [Fact]
    public void OfflineTurnsPassBetweenTheTwoPlayers()
    {
        BootMain();
        // The 4.2-second wait lets the turn notice appear before it is clicked away.
        Run("click MainMenuUI setOffline", "wait 4.2");
        Assert.Equal("Player 1 Start", TextOf("turnNotice", "playerText"));
        Run("click turnNotice OnClick");
        Throw(AllPins);
        // A strike ends player 1's frame at once, so the turn passes after a single ball.
        Assert.Equal(2, Game.Instance.currentPlayer);
        Assert.Equal("Player 2 Start", TextOf("turnNotice", "playerText"));
        Run("click turnNotice OnClick");
        Throw("1 2");
        Throw("3");
        // Player 1's strike shows no total yet because it still awaits two more balls, while
        // player 2's open frame totals 2 + 1 = 3.
        Assert.Equal(("X", "2 1|3"), (TextOf("offlineUI", "p1frame1"), TextOf("offlineUI", "p2frame1")));
        Assert.Equal(1, Game.Instance.currentPlayer);
        Assert.Equal("Player 1 Start", TextOf("turnNotice", "playerText"));
    }

    [Fact]
    public void ABonusStageCountsItsPinsAndPaysGold()
    {
        BootMain(("ClearLevel", 5));
        StartStage(6);
        Assert.Equal("BonusScene", Scene);
        // Each round rolls at five pins, so the count grows by 5 per round: round index 3 expects
        // "20". The 2-second wait lets the next round start.
        for (int round = 0; round < 10; round++)
        {
            Run("roll 1 12 23 34 45", "wait 0.1");
            Assert.Equal((5 * (round + 1)).ToString(), TextOf("BonusPinState", "txtPinCount"));
            Run("wait 2");
        }
        Assert.Equal("StageScene", Scene);
        // After ten rounds (50 pins) the game should be back on the stage map with 500 gold and
        // bonus level 6 cleared.
        Assert.Equal((500L, 6), (PlayerInfo.Instance.Gold, PlayerInfo.Instance.clearBonusLevel));
    }

    [Fact]
    public void MultiTimerTimeOverSkipsTheBall()
    {
        BootMain(("ClearLevel", 1));
        PlayerInfo.Instance.Gold = 1000;
        Run("click MainMenuUI setMulti", "click bet100 onClick", "multi Bob KR", "wait 7");
        // The 100 bet is taken when the match starts, so 1000 becomes 900.
        Assert.Equal(900, PlayerInfo.Instance.Gold);
        Assert.True(Find("MultiTimer").activeSelf);
        // With no throw for 20.1 more seconds, the timer runs out and the ball is skipped, scoring
        // as "-".
        Run("wait 20.1");
        Assert.True(GameManager.Instance.isSkipRound);
        Assert.Equal("-", TextOf("multiUI", "p1frame1"));
    }

    [Fact]
    public void PauseStopsTimeUntilContinueAndShowsTheControls()
    {
        BootMain(("ClearLevel", 3));
        StartStage(2);
        Run("click IngameUI pause");
        // Pausing sets Time.timeScale to 0, and continuing restores it to 1.
        Assert.Equal((0f, true), (Time.timeScale, Shown("PausePopup")));
        Run("click PausePopup continueGame");
        Assert.Equal((1f, false), (Time.timeScale, Shown("PausePopup")));
        Assert.False(Find("tutorialPopup").activeSelf);
        Run("click IngameUI pause", "click PausePopup showControl");
        Assert.True(Find("tutorialPopup").activeSelf && Find("imgHand").activeSelf);
        // Opening the controls from the pause popup leaves time running.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheCameraMoveCanBeSkipped()
    {
        BootMain();
        // The clicks are written out with a 1.1-second wait instead of StartStage, so the opening
        // camera move is still under way.
        Run("click MainMenuUI setStage", "click stageButton1 startGame", "wait 1.1");
        Assert.True(Find("btnCamSkip").activeSelf);
        Run("click IngameUI skipCamMove", "wait 0.1");
        Assert.Equal(("1 FRAME", false), (TextOf("frameNotice", "txtFrame"), Find("btnCamSkip").activeSelf));
        Assert.False(Find("stageAlert").activeSelf);
    }

    [Fact]
    public void AThrowIsRefusedUntilTheBallIsReadyAndTheSubCameraFollowsIt()
    {
        BootMain(("ClearLevel", 3));
        Run("click MainMenuUI setStage", "click stageButton2 startGame", "wait 1");
        Assert.Contains("can't be thrown", Run("roll 1"));
        Assert.True(Find("imgControlDisabled").GetComponent<UnityEngine.UI.Image>().enabled);
        // With the earlier 1-second wait this makes 5.2 seconds, the same delay StartStage uses,
        // after which the roll is accepted.
        Run("wait 4.2", "roll 1");
        // The sub camera is rotated while the ball rolls and back at zero once the 1.6 seconds are
        // over.
        Assert.NotEqual(Vector3.zero, Find("SubCamera").transform.localEulerAngles);
        Run("wait 1.6");
        Assert.Equal(Vector3.zero, Find("SubCamera").transform.localEulerAngles);
    }

    /// <summary>
    /// Polls up to 300 times in 0.1-second steps (30 seconds of game time), then asserts, so a
    /// condition never met fails the test.
    /// </summary>
    private static void WaitUntil(Func<bool> condition)
    {
        for (int i = 0; i < 300 && !condition(); i++)
            Run("wait 0.1");
        Assert.True(condition());
    }

    [Fact]
    public void TheComputerThrowsItsOwnBallsToTheEndOfAMultiGame()
    {
        BootMain(("ClearLevel", 1));
        PlayerInfo.Instance.Gold = 1000;
        GameManager.Instance.isBonusStage = true; // as a bonus stage left for the main menu leaves it
        Run("click MainMenuUI setMulti", "click bet100 onClick", "multi Bob US", "wait 7");
        Assert.Equal((true, false), (Shown("multiUI"), Shown("bonusUI")));
        // Thirteen balls by player 1: 3 and then 7 for a spare in frame 1, then nine strikes in
        // frames 2 to 10 and two extra tenth-frame balls.
        for (int ball = 0; ball < 13; ball++)
        {
            WaitUntil(() => Game.Instance.isBallReady && Game.Instance.currentPlayer == 1);
            Throw(ball == 0 ? "1 2 3" : ball == 1 ? "4 5 6 7 8 9 10" : AllPins);
            if (ball == 1)
                Assert.Contains("the computer throws it", Run("wait 1.5", "roll 1"));
        }
        // A bar in the computer's tenth frame means its last frame has a total.
        WaitUntil(() => TextOf("multiUI", "p2frame10").Contains('|'));
        Assert.StartsWith("3 /|", TextOf("multiUI", "p1frame1"));
        Assert.All(Enumerable.Range(1, 10), f => Assert.Matches(@"^[-X/0-9 ]+\|\d+$", TextOf("multiUI", "p2frame" + f)));
        Run("wait 1.6");
        // Gold ends 100 above the starting 1000, after the 100 bet was taken at the start.
        Assert.Equal(("MainScene", 1100L), (Scene, PlayerInfo.Instance.Gold));
    }

    [Fact]
    public void AnItemIsSpentOnItsFrame()
    {
        // BonusPin's count drops from 1 to 0 and SizeUp's from 2 to 1, one use each.
        BootMain(("ClearLevel", 3), ("Item_BonusPin", 1), ("Item_SizeUp", 2));
        StartStage(2);
        Run("click IngameUI showItemBox", "click bonusPin useItem", "click IngameUI showItemBox", "click sizeUp useItem");
        Assert.Equal((0, 1), (PlayerInfo.Instance.Item_BonusPin, PlayerInfo.Instance.Item_SizeUp));
        Assert.False(Under("itemBox", "sizeUp").GetComponent<UnityEngine.UI.Button>().interactable);
        // The bonus pin item marks three pins with the bonus sprite, and the size item scales the
        // pins to 1.5.
        Assert.Equal(3, Enumerable.Range(1, 10).Count(p => SpriteOf("stageUI", "pin" + p) == "sprBonusPin"));
        Assert.Equal(1.5f, Find("Pin 1").transform.localScale.x);
        Throw(AllPins);
        // The strike with bonus pins standing earns 30 gold.
        Assert.Equal(30L, PlayerInfo.Instance.Gold);
        Throw(AllPins);
        // On the next frame the pin scale is back to 1 and no more gold comes in, so each item
        // lasts only the frame it was used on.
        Assert.Equal((1f, 30L), (Find("Pin 1").transform.localScale.x, PlayerInfo.Instance.Gold));
        Assert.True(Under("itemBox", "sizeUp").GetComponent<UnityEngine.UI.Button>().interactable);
    }

    /// <summary>
    /// Builds one Score of 10 pins per ball list, flags the tenth (index 9), fills in the pins, and
    /// lets Score.calculate set the running totals across the whole list.
    /// </summary>
    private static List<Score> Frames(params int[][] balls)
    {
        List<Score> frames = balls.Select((b, i) => new Score(10, i == 9, false)).ToList();
        for (int i = 0; i < balls.Length; i++)
            frames[i].pins.AddRange(balls[i]);
        Score.calculate(frames);
        return frames;
    }

    [Fact]
    public void TheTenthFrameGivesExtraBallsAfterAStrikeOrSpare()
    {
        // Nine frames of 0 and 0 keep each tenth-frame total equal to the tenth frame's own pins,
        // for example 10 + 3 + 2 = 15.
        int[][] nine = Enumerable.Repeat(new[] { 0, 0 }, 9).ToArray();
        Assert.False(Frames(nine.Append(new[] { 10, 3 }).ToArray())[9].isOver());
        Assert.False(Frames(nine.Append(new[] { 7, 3 }).ToArray())[9].isOver());
        Assert.True(Frames(nine.Append(new[] { 7, 2 }).ToArray())[9].isOver());
        Assert.Equal(15, Frames(nine.Append(new[] { 10, 3, 2 }).ToArray())[9].total);
        Score tenth = Frames(nine.Append(new[] { 10, 0, 10 }).ToArray())[9];
        // A 0 shows as "-", and a 10 after a 0 on the next ball counts as a spare, not a strike.
        Assert.Equal("X - /", string.Join(" ", Enumerable.Range(0, 3).Select(tenth.getMark)));
    }

    [Fact]
    public void ASpareAddsTheNextBallAndAStrikeTheNextTwo()
    {
        // Worked totals: 7 + 3 + 4 = 14 for frame 1, then 14 + 4 + 2 = 20.
        Assert.Equal(new[] { 14, 20 }, Frames(new[] { 7, 3 }, new[] { 4, 2 }).Select(f => f.total));
        Assert.Equal("/", Frames(new[] { 0, 10 })[0].getMark(1));
        // -1 marks a total that can't be known yet: the strike lacks its second bonus ball, and
        // frame 2 builds on it.
        Assert.Equal(new[] { -1, -1 }, Frames(new[] { 10 }, new[] { 4 }).Select(f => f.total));
        // Worked totals: 10 + 3 + 4 = 17, then 17 + 7 = 24.
        Assert.Equal(new[] { 17, 24 }, Frames(new[] { 10 }, new[] { 3, 4 }).Select(f => f.total));
    }
}
