/*
 * Checks that the ball table reads the same numbers under a German culture, which writes decimals
 * with a comma, and that the back key closes popups before it offers to quit.
 */
using System.Globalization;
using System.Reflection;
using Xunit;

public class BuildTests : PlayerTest
{
    [Fact]
    public void BallTableGivesThePowerRowOfEachBallWhateverTheDeviceLanguage()
    {
        CultureInfo device = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // Clears the cached table so Ball.data is built again under de-DE instead of being reused
        // from an earlier test.
        typeof(Ball).GetField("_data", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        try
        {
            BallData ball = Ball.data[2];
            Assert.Equal((0.6f, 0.7f, 700f), (ball.triggerSize, ball.bonusTriggerSize, ball.force));
            Assert.Equal(6, Ball.data.Count);
        }
        finally
        {
            // Restores the culture so later tests run under the machine's own setting.
            CultureInfo.CurrentCulture = device;
        }
    }

    [Fact]
    public void BackKeyClosesTheTopPopupThenOffersToQuit()
    {
        BootMain();
        Run("key escape", "click MainMenuUI showSetting", "key escape");
        Assert.False(Shown("SettingPopup") || Shown("SpecialShopPopup") || Shown("QuitPopup"));
        // With no popup left open, escape must now open the quit popup.
        Run("key escape");
        Assert.True(Shown("QuitPopup"));
        Run("click QuitPopup cancel");
        Assert.False(Shown("QuitPopup"));
        Run("key escape", "click QuitPopup ok");
        Assert.True(UnityEngine.Application.isQuitting);
    }
}
