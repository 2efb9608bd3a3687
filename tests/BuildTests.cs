using Xunit;

public class BuildTests : PlayerTest
{
    [Fact]
    public void BallTableGivesThePowerRowOfEachBall()
    {
        BallData ball = Ball.data[2];
        Assert.Equal((0.6f, 0.7f, 700f), (ball.triggerSize, ball.bonusTriggerSize, ball.force));
        Assert.Equal(6, Ball.data.Count);
    }

    [Fact]
    public void BackKeyClosesTheTopPopupThenReachesTheScreen()
    {
        BootMain();
        Run("click MainMenuUI showSetting", "key escape");
        Assert.False(Shown("SettingPopup"));
        Assert.False(Shown("QuitPopup"));
        Run("key escape");
        Assert.True(Shown("QuitPopup"));
    }
}
