using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultTests {
    static Hero hero { get { return Hero.obj; } }

    /// <summary>
    /// Color.yellow has a blue of 0.016 and white one of 1, so a blue under 0.5 tells a yellow gift
    /// from a white one.
    /// </summary>
    static bool Yellow(int ribbon) { return Program.Find("Ribbon" + ribbon + "/Gift").GetComponent<Image>().color.b < 0.5f; }

    [Fact]
    public void AnEnemyKillsTheHeroShakesTheCameraAndTheRunEndsOnTheResultScreen() {
        Host.Start("TOTAL_COINS=50");
        Host.Do("play");
        Host.Until(() => Scenario.obj.isCorner);
        Host.Do("tap");
        Host.Until(() => hero.enemyAhead);
        Host.Do("tap");
        Host.Until(() => Scenario.obj.isCorner && hero.stepTile > Scenario.obj.firstSegmentLength);
        Host.Do("tap");
        Host.Until(() => !hero.isAlive);
        float x = CameraBhvr.obj.transform.position.x;
        // A single 0.02 s frame is enough for the shake to move the camera, so its x must differ
        // from the one read before.
        Host.Do("wait 0.02");
        Assert.NotEqual(x, CameraBhvr.obj.transform.position.x);
        Assert.False(CameraBhvr.obj.followChar);

        Host.Until(() => Game.obj.isGameEnded);
        int score = Game.obj.score;
        Assert.Contains("best=Best " + score + " ", Host.Do("wait 0.5"));
        Assert.Equal(score, PlayerPrefs.GetInt("bestScore"));
        Assert.Equal(score, NPBinding.GameServices.Best["Best Score 2"]);
        Assert.Equal(51, PlayerPrefs.GetInt("TOTAL_COINS"));
        Assert.Equal("51", Host.Text("ResultsPanel/Total"));
        Assert.NotNull(GameObject.Find("ResultsPanel"));
        // The 49 is 100 less the 51 coins held, 100 being what the gift test sees ribbon 2 take
        // (150 down to 50).
        string[] messages = { "Free Gift!", "View clip to", "49", "Remove Ads" };
        for (int i = 0; i < messages.Length; i++) Assert.Equal(messages[i], Host.Text("Ribbon" + i + "/Message"));
        Assert.Equal("coins left", Host.Text("Ribbon2/Message2"));
        Assert.Equal(ResultScreenRibbon.TYPE.SIMPLE, GameObject.Find("Ribbon2").GetComponent<RibbonGiftController>().ResultSR.Type);
    }

    [Fact]
    public void GiftsPayOnceAndTheCharacterIsUnlockedAndSelectedForItsPrice() {
        Host.Start("TOTAL_COINS=120");
        Host.EndRun();
        Host.Do("gift 0");
        // Only the result of the second tap on ribbon 0 is checked, so that tap must leave the
        // balance where the first one left it.
        Assert.Contains("coins=140 ", Host.Do("gift 0"));
        Assert.Contains("coins=150 ", Host.Do("gift 1"));
        Assert.Equal("Win a prize!", Host.Text("Ribbon2/Message"));
        Assert.Contains("coins=50 ", Host.Do("gift 2"));
        Assert.Equal(1, PlayerPrefs.GetInt("SELECTED_CHARACTER"));
        Assert.Equal(1, PlayerPrefs.GetInt("CHARACTER_UNLOCKED_1"));
        Assert.True(Yellow(0) && Yellow(1) && Yellow(2));
    }

    [Fact]
    public void TheStoresUnpaidAnswerChangesNothingAndAPaidOneRemovesTheRibbonLater() {
        Host.Start("TOTAL_COINS=10");
        Host.EndRun();
        Assert.Contains("coins=10 ", Host.Do("gift 3"));
        Assert.False(Yellow(3));
        // The paid flag is static and outlives the test, so finally puts it back to unpaid for the
        // tests that follow.
        try {
            Store.SetPaidForTests(true);
            Host.Do("gift 3");
        }
        finally {
            Store.SetPaidForTests(false);
        }
        Assert.True(Yellow(3));
        Host.Do("again");
        Host.Do("wait 0.1");
        Host.EndRun();
        Assert.Null(GameObject.Find("Ribbon3"));
        Assert.Null(GameObject.Find("Ribbon0/Message"));
    }

    [Fact]
    public void PlayAgainReloadsWithTheBestAndCoinsKept() {
        Host.Start("TOTAL_COINS=30");
        Host.EndRun();
        int best = Game.obj.score;
        Host.Do("again");
        string status = Host.Do("wait 0.1");
        Assert.Contains("state=idle", status);
        Assert.Contains("coins=30 ", status);
        Assert.Equal(0, Game.obj.score);
        Assert.Contains("best=Best " + best + " ", Host.Do("play"));
    }

    [Fact]
    public void ATieWithTheBestSavesAndReportsNothing() {
        Host.Start();
        // The best is set one below the first segment's length, which this test treats as a tie
        // with the run's score; after the run the leaderboard must have received no report.
        PlayerPrefs.SetInt("bestScore", Scenario.obj.firstSegmentLength - 1);
        Host.EndRun();
        Assert.Equal(Game.obj.score, PlayerPrefs.GetInt("bestScore"));
        Assert.Empty(NPBinding.GameServices.Best);
    }
}
