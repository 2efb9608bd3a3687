/*
 * Tests the choice popups: a ball, item or bet the player cannot pay for sends them to the right
 * shop tab, a stage left from the pause menu is saved to temp_stage.dat and then continued or
 * dropped, retry restarts a 100-pin game, and leaving a multi match counts a loss.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ChoiceTests : PlayerTest
{
    private string TempStage
    {
        get { return Path.Combine(Data, "temp_stage.dat"); }
    }

    /// <summary>
    /// Exactly the named panel must be active and the other three hidden; a name outside the list
    /// would expect all four hidden.
    /// </summary>
    private static void AssertShopTab(string panel)
    {
        foreach (string tab in new[] { "diamondPanel", "goldPanel", "ballPanel", "itemPanel" })
            Assert.Equal(tab == panel, Under("ShopPopup", tab).activeSelf);
    }

    [Fact]
    public void TooFewChipsForABallAnItemOrABetOpensTheShopsGoldTab()
    {
        BootMain(("ClearLevel", 1));
        Run("click MainMenuUI showShop", "click ball1 purchaseBall", "click ChoicePopup ok");
        AssertShopTab("goldPanel");
        Run("click ShopPopup showItem", "click sizeUp OnClick", "click ChoicePopup ok");
        AssertShopTab("goldPanel");
        // This route starts from the main menu with the shop closed, so the choice must also open
        // the shop itself.
        Run("click ShopPopup close", "click MainMenuUI setMulti", "click bet100 onClick", "click ChoicePopup ok");
        AssertShopTab("goldPanel");
        Assert.True(Shown("ShopPopup"));
    }

    [Fact]
    public void TooFewDiamondsOpensTheShopsDiamondTab()
    {
        BootMain();
        Run("click MainMenuUI showShop", "click ShopPopup showGold", "click gold1000 OnClick");
        Assert.Equal("Not enough diamonds. Go to the shop?", TextOf("ChoicePopup", "text"));
        Run("click ChoicePopup ok");
        AssertShopTab("diamondPanel");
    }

    // Stage 2 left for the main menu after a strike and three pins of the second frame.
    private void LeaveStageForMainMenu()
    {
        BootMain(("ClearLevel", 3));
        StartStage(2);
        Throw(AllPins);
        Throw("1 2 3");
        Run("click IngameUI pause", "click PausePopup gotoMain", "click ChoicePopup ok");
    }

    [Fact]
    public void AStageLeftFromPauseIsSavedAndContinuedWhereItStood()
    {
        LeaveStageForMainMenu();
        Assert.Equal("MainScene", Scene);
        Assert.True(File.Exists(TempStage));
        Run("click MainMenuUI setStage");
        Assert.Equal("Continue the saved stage?", TextOf("ChoicePopup", "text"));
        Run("click ChoicePopup ok");
        Assert.Equal(("GameScene", 2), (Scene, PlayerInfo.Instance.level));
        // Frame one shows the strike, and frame two its first ball of three pins.
        Assert.Equal(("X", "3"), (TextOf("stageUI", "p1frame1"), TextOf("stageUI", "p1frame2")));
        // Pin 3 must be down both in the scene and on the stage UI's pin image, while pin 4 still
        // stands.
        Assert.False(Find("Pin 3").activeSelf || Under("stageUI", "pin3").GetComponent<UnityEngine.UI.Image>().enabled);
        Assert.True(Find("Pin 4").activeSelf);
        Run("wait 5.2");
        Throw("4 5");
        // Frame one scores 10 plus the next two balls, 3 and 2, giving 15; frame two adds its own
        // 5 pins for a running 20.
        Assert.Equal(("X|15", "3 2|20"), (TextOf("stageUI", "p1frame1"), TextOf("stageUI", "p1frame2")));
    }

    [Fact]
    public void CancellingTheSavedStageStartsAfreshAndDeletesIt()
    {
        LeaveStageForMainMenu();
        Run("click MainMenuUI setStage", "click ChoicePopup cancel");
        Assert.Equal("StageScene", Scene);
        Assert.False(File.Exists(TempStage));
    }

    [Fact]
    public void AStageSavedAtItsLastNoticeEndsOnContinue()
    {
        BootMain(("ClearLevel", 3));
        StartStage(2);
        // Nineteen balls that knock down nothing use every ball of the ten frames except the last.
        for (int ball = 0; ball < 19; ball++)
            Throw("");
        Run("roll 1", "wait 0.5", "pause", "click PausePopup gotoMain", "click ChoicePopup ok");
        Run("click MainMenuUI setStage", "click ChoicePopup ok", "wait 0.1");
        // Continuing a stage saved at that point finishes it: stage 2 gets grade 1 and the save
        // file is removed.
        Assert.Equal(("StageScene", 1), (Scene, PlayerInfo.Instance.getClearGrade(2)));
        Assert.False(File.Exists(TempStage));
    }

    [Fact]
    public void RetryStartsA100PinGameAgain()
    {
        BootMain(("ClearLevel", 3));
        Run("click MainMenuUI set100Pin", "wait 5.2");
        Throw("1 2 3");
        Run("wait 1.5", "click IngameUI pause", "click PausePopup retry", "click ChoicePopup ok");
        Assert.Equal(("BonusScene", 1f), (Scene, Time.timeScale));
        Assert.Equal("", TextOf("100PinUI", "p1frame1"));
    }

    [Fact]
    public void LeavingAMultiMatchCountsALoss()
    {
        BootMain(("ClearLevel", 1));
        // Gives the player gold before the 100 bet is placed.
        PlayerInfo.Instance.Gold = 1000;
        Run("click MainMenuUI setMulti", "click bet100 onClick", "multi Bob KR", "wait 8");
        Run("click IngameUI pause", "click PausePopup gotoMain", "click ChoicePopup ok");
        Assert.Equal(("MainScene", 1), (Scene, PlayerInfo.Instance.lose));
    }
}
