/*
 * Checks the menus through the same command-driven launch: the terms screen and language,
 * attendance rewards, sound settings, the shop, betting, the slide menu, the stage map, the mode
 * buttons, the special package and the reward video. Most tests start from BootMain, which saves
 * the terms as agreed, marks the run as not the first, and sets a far-off attendance day so no
 * attendance popup appears. Values passed to BootMain are saved after those defaults and override
 * them. Results are read from PlayerInfo, GameManager and UI sprites and texts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : PlayerTest
{
    [Fact]
    public void AgreeingToBothTermsLeadsToTheMainMenuInTheDeviceLanguage()
    {
        // LANG is set to Korean only for the launch and then restored, so later tests see the
        // earlier value.
        string lang = System.Environment.GetEnvironmentVariable("LANG");
        System.Environment.SetEnvironmentVariable("LANG", "ko_KR.UTF-8");
        // Booting directly, not through BootMain, leaves the terms unagreed, so the terms screen
        // shows.
        UnityPlayer.Boot(new string[0]);
        System.Environment.SetEnvironmentVariable("LANG", lang);
        Assert.Equal("AgreeScene", Scene);
        // One agreement alone is not enough to leave the terms screen.
        Run("click AgreeScene agreeUse", "wait 1.1");
        Assert.Equal("AgreeScene", Scene);
        Run("click AgreeScene agreeInfo", "wait 1.1");
        Assert.Equal(("MainScene", "sprTitleKo"), (Scene, SpriteOf("MainMenuUI", "imgTitle")));
        Assert.True(PlayerInfo.Instance.isAgreeInfo);
    }

    [Fact]
    public void AttendanceGivesOneDiamondADay()
    {
        // Saving 0 overrides BootMain's far-off attendance day, so the popup shows and grants one
        // diamond.
        BootMain(("AttendanceDay", 0));
        Assert.True(Shown("AttendancePopup"));
        Assert.Equal(1, PlayerInfo.Instance.Diamond);
        // A second launch on the same data shows no popup and grants nothing more on that day.
        UnityPlayer.Boot(new string[0]);
        Assert.False(Shown("AttendancePopup"));
        Assert.Equal(1, PlayerInfo.Instance.Diamond);
    }

    [Fact]
    public void SoundToggleInSettingsAndPauseMutesSoundManager()
    {
        BootMain();
        AudioSource audio = SoundManager.Instance.GetComponent<AudioSource>();
        Run("click MainMenuUI showSetting", "click SettingPopup setSound");
        Assert.True(audio.mute);
        Assert.Equal("spriteSoundOff", SpriteOf("SettingPopup", "soundImage"));
        StartStage(1);
        // The pause popup's toggle reverses the mute set in settings, so both toggles act on one
        // shared setting.
        Run("click IngameUI pause", "click PausePopup setSound");
        Assert.False(audio.mute);
        Assert.True(PlayerInfo.Instance.IsSound);
    }

    [Fact]
    public void BuyingAndEquippingABall()
    {
        BootMain();
        PlayerInfo.Instance.Gold = 1500;
        Run("click MainMenuUI showShop", "click ball1 purchaseBall", "click ball1 equipBall");
        // Ball 1 costs 1000: 1500 becomes 500.
        Assert.Equal(500, PlayerInfo.Instance.Gold);
        Assert.Equal(1, PlayerInfo.Instance.equipBall);
        Assert.Equal("EQUIPPED", TextOf("ball1", "txtOwned"));
        Assert.Equal("EQUIP", TextOf("ball0", "txtOwned"));
        // With 500 gold left, ball 2 is not bought and a choice popup shows instead.
        Run("click ball2 purchaseBall");
        Assert.False(PlayerInfo.Instance.isOwnedBall(2));
        Assert.True(Shown("ChoicePopup"));
    }

    [Fact]
    public void ShopButtonsBuyItemsWithGoldAndWithDiamonds()
    {
        BootMain(("Diamond", 5));
        PlayerInfo.Instance.Gold = 600;
        Run("click MainMenuUI showShop", "click ShopPopup showItem", "click sizeUp OnClick", "click twinBall OnClick");
        // The size item costs 500 gold (600 to 100) and the twin ball 5 diamonds (5 to 0).
        Assert.Equal((1, 100L), (PlayerInfo.Instance.Item_SizeUp, PlayerInfo.Instance.Gold));
        Assert.Equal((1, 0), (PlayerInfo.Instance.Item_TwinBall, PlayerInfo.Instance.Diamond));
    }

    [Fact]
    public void BettingButtonIsLockedForTooLittleGoldAndABetCanBeChosen()
    {
        BootMain(("ClearLevel", 1));
        PlayerInfo.Instance.Gold = 2000;
        Run("click MainMenuUI setMulti");
        Assert.True(Shown("BettingPopup"));
        // With 2000 gold the 5000 bet shows as locked and the 1000 bet as open.
        Assert.Equal("spriteLock", SpriteOf("bet5000", "image"));
        Assert.Equal("spriteOpen", SpriteOf("bet1000", "image"));
        Run("click bet1000 onClick");
        Assert.Equal(1000, GameManager.Instance.bettingPrice);
        // Once a bet is chosen, the other bet buttons are disabled.
        Assert.False(Find("bet100").GetComponent<Button>().enabled);
    }

    [Fact]
    public void SlideMenuMultiplayOpensBettingOnceAStageIsCleared()
    {
        BootMain();
        RectTransform panel = Under("SlidePopup", "panel").GetComponent<RectTransform>();
        Run("click MainMenuUI showSlide", "wait 0.3", "click SlidePopup closePopup", "wait 0.1");
        // Records the panel's x position 0.1 seconds after closing starts. The next close must
        // leave it further along positive x.
        float slidOut = panel.anchoredPosition.x;
        Run("click SlidePopup closePopup");
        Assert.True(panel.anchoredPosition.x > slidOut);
        Run("wait 0.3", "click MainMenuUI showSlide", "wait 0.3", "click SlidePopup multiplay");
        // Multiplay does nothing until a stage is cleared. Setting clearLevel directly then opens
        // betting.
        Assert.False(Shown("BettingPopup"));
        PlayerInfo.Instance.clearLevel = 1;
        Run("click SlidePopup multiplay");
        Assert.True(Shown("BettingPopup"));
    }

    [Fact]
    public void StageMapLocksStagesNotReachedAndStartsAnOpenOne()
    {
        BootMain(("ClearLevel", 2));
        Run("click MainMenuUI setStage");
        Assert.Equal("StageScene", Scene);
        // With two stages cleared, stage 4 is locked and bonus stage 6 shows its own lock sprite.
        Assert.Equal("spriteLock", SpriteOf("stageButton4", "buttonImage"));
        Assert.Equal("spriteBonusLock", SpriteOf("stageButton6", "buttonImage"));
        Assert.Contains("locked", Run("click stageButton4 startGame"));
        Assert.Equal("StageScene", Scene);
        Run("click stageButton3 startGame");
        Assert.Equal("GameScene", Scene);
        Assert.Equal(3, PlayerInfo.Instance.level);
    }

    [Fact]
    public void MainMenuModeButtonsLoadTheirScenes()
    {
        BootMain();
        Run("click MainMenuUI setStage");
        Assert.Equal("StageScene", Scene);
        // Each mode button is checked after a fresh launch into the main menu.
        BootMain();
        Run("click MainMenuUI setOffline");
        Assert.Equal(("GameScene", GameManager.GameModeType.OFFLINE), (Scene, GameManager.Instance.gameMode));
        BootMain();
        Run("click MainMenuUI set100Pin");
        Assert.Equal(("BonusScene", GameManager.GameModeType.PIN_100), (Scene, GameManager.Instance.gameMode));
    }

    [Fact]
    public void TheSpecialPackageIsOfferedOnTheFirstMainMenuOfARun()
    {
        BootMain();
        Assert.True(Shown("SpecialShopPopup"));
        // After a full trip into an offline game and back through pause, the package is not
        // offered again in the same run.
        Run("click SpecialShopPopup OnClick", "click MainMenuUI setOffline", "wait 5", "pause", "click PausePopup gotoMain", "click ChoicePopup ok");
        Assert.Equal(("MainScene", false), (Scene, Shown("SpecialShopPopup")));
    }

    [Fact]
    public void RewardVideoAddsTwoDiamonds()
    {
        BootMain();
        Run("click MainMenuUI showRewardAd");
        // Diamonds start at 0 here, so one video grants 2.
        Assert.Equal(2, PlayerInfo.Instance.Diamond);
    }
}
