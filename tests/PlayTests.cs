/*
 * Plays whole runs through the host's commands and the player loop, then checks scoring, combo
 * levels, both timer modes, the end screen, leaderboard saving and skin unlocks. Each test begins
 * with StartRun or Scene.Load on the empty PlayerPrefs that SceneTest leaves. HitHerb waits until
 * the woman has dropped a herb before pressing. The tests read the play screen's texts and the
 * woman's flags from gameStep 3, the end screen from step 4 and saved data back from PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : SceneTest
{
    /// <summary>
    /// Parses the leaderboard JSON again on every read, so it always reflects the latest save.
    /// </summary>
    static MainProcess.Response<MainProcess.LeaderboardObject> Saved
    {
        get { return JsonUtility.FromJson<MainProcess.Response<MainProcess.LeaderboardObject>>(PlayerPrefs.GetString("newLocalLeaderboardData")); }
    }

    static bool TimesUp
    {
        // Transform.Find in the stub also returns hidden children, so this reads the panel's own
        // flag rather than failing when the panel is hidden.
        get { return Main.gameStep[3].transform.Find("timesUp").gameObject.activeSelf; }
    }

    [Fact]
    public void TimeModeCountsDownNinetySecondsThenTimesUpThenEnd()
    {
        StartRun("startGameTimeBut");
        Assert.Equal("01:30", Timer);
        HitHerb("touch");
        Assert.Equal("1", Score);
        // Waiting for the first drop plus the hit takes at least one second, so the time is into
        // the 01:2x range.
        Assert.StartsWith("01:2", Timer);
        Until(() => Timer == "00:01");
        Assert.False(TimesUp);
        // The panel is expected only after the timer leaves 00:01, and with 00:00 showing.
        Until(() => TimesUp);
        Assert.Equal("00:00", Timer);
        Assert.Contains("sound timesUp", output.ToString());
        Run("wait 2.9");
        // The end screen shows between 2.9 and 3.9 seconds after times-up.
        Assert.Equal("Play", Shown);
        Run("wait 1");
        Assert.Equal("End", Shown);
        Assert.Equal("1", Find<Text>(4, "scoreText").text);
    }

    [Fact]
    public void HerbHitScoresOneAndAHitWithNothingDroppedScoresNothing()
    {
        StartRun("startGameTimeBut");
        HitHerb();
        Assert.Equal("1", Score);
        Assert.False(GameObject.Find("Game").transform.Find("Herb").gameObject.activeSelf);
        Assert.False(Main.aesWoman.isWomanHerbDroped);
        Assert.False(Main.aesRabbit.isRabbitHitted);
        Assert.Contains("sound knock0", output.ToString());
        Assert.True(Main.leafAnim.GetBool("leaf"));
        Assert.True(GameObject.Find("CameraRoot").GetComponent<Animator>().GetBool("herb"));

        // A second press with no herb dropped leaves the score at 1.
        Run("space", "wait 0.2");
        Assert.Equal("1", Score);
    }

    [Fact]
    public void ComboSetsTheLevelAndAHandHitCostsAPointAndFiveCombo()
    {
        StartRun("startGameTimeBut");
        for (int i = 0; i < 10; i++)
        {
            HitHerb();
        }
        // Ten combo reaches the second level, so both animators run at 1.3.
        Assert.Equal(1.3f, Main.rabbitAnim.speed);
        Assert.Equal(1.3f, Main.womanAnim.speed);
        UntilHandDrops();
        int score = int.Parse(Score);
        Run("space");
        Assert.Equal((score - 1).ToString(), Score);
        Assert.Contains("sound scream0", output.ToString());
        // Without hand hits the combo is the score; a hand hit takes five off it.
        float[] levelSpeeds = { 1f, 1.3f, 1.8f, 2.2f, 2.5f };
        // Worked example: score 17 before the hand hit gives combo 12 and index (17-5)/10 = 1, so
        // the speed is 1.3f. Score 10 gives combo 5 and index 0, so the speed falls back to 1f.
        Assert.Equal(levelSpeeds[(score - 5) / 10], Main.rabbitAnim.speed);
        // In time mode a hand hit costs points but the run goes on.
        Assert.False(TimesUp);
    }

    [Fact]
    public void UnlimitedWindowFollowsTheLevelAndAHandHitEndsTheRun()
    {
        StartRun("startGameUnlimitedBut");
        Assert.Equal("3.00", Timer);
        for (int i = 0; i < 10; i++)
        {
            HitHerb();
        }
        // The unlimited window shrinks with the level, from 3.00 to 2.00 after ten hits.
        Assert.Equal("2.00", Timer);
        UntilHandDrops();
        Run("space");
        Assert.True(TimesUp);
        Run("wait 4");
        Assert.Equal("End", Shown);
    }

    [Fact]
    public void UnlimitedRunEndsWhenTheWindowRunsOut()
    {
        StartRun("startGameUnlimitedBut");
        Until(() => Main.aesWoman.isWomanHerbDroped);
        // With the 3-second window, times-up comes between 2.8 and 3.1 seconds after an unhit
        // drop.
        Run("wait 2.8");
        Assert.False(TimesUp);
        Run("wait 0.3");
        Assert.True(TimesUp);
    }

    [Fact]
    public void EndShowsTheScoreThenPlaysAgainOrGoesHome()
    {
        StartRun("startGameUnlimitedBut");
        HitHerb();
        Until(() => Shown == "End");
        Assert.Equal("1", Find<Text>(4, "scoreText").text);
        Run("click playAgainBut", "wait 1");
        Assert.Equal("Play", Shown);
        // Play again resets the score and hides the times-up panel.
        Assert.Equal("0", Score);
        Assert.False(TimesUp);
        Until(() => Shown == "End");
        Run("click homeBut", "wait 1");
        Assert.Equal("Menu", Shown);
    }

    [Fact]
    public void FinishedRunsJoinTheirModesLeaderboardAndUnlockSkins()
    {
        StartRun("startGameUnlimitedBut");
        // Locks skin 0 first so the assertion below shows that this run unlocks it.
        Main.skinSOManager.data[0].skinData.isUnlocked = false;
        for (int i = 0; i < 100; i++)
        {
            HitHerb();
        }
        Until(() => Shown == "End");
        Assert.True(Main.skinSOManager.data[0].skinData.isUnlocked);
        Assert.False(Main.skinSOManager.data[1].skinData.isUnlocked);
        Assert.Empty(Saved.TimeMode);
        // The entry takes the name typed in StartRun, and the time mode list stays empty.
        Assert.Equal(100, Saved.UnlimitedMode[0].score);
        Assert.Equal("Ann", Saved.UnlimitedMode[0].name);

        Run("click playAgainBut", "wait 1");
        Until(() => Shown == "End");
        // A second finished run adds an entry instead of replacing the first.
        Assert.Equal(2, Saved.UnlimitedMode.Count);
    }

    [Fact]
    public void AchievementsUnlockByThresholdsAndSkinConfirmFollows()
    {
        Scene.Load();
        Run("click selectSkinBut", "wait 1", "drag -1200");
        // The page reached by drag -1200 holds a locked skin, so confirm is disabled.
        Assert.False(Find<Button>(5, "confirmBut").interactable);
        Post(99);
        Post(250);
        // A posted 250 unlocks skins 0 and 1 but not 2.
        Assert.True(Main.skinSOManager.data[0].skinData.isUnlocked);
        Assert.True(Main.skinSOManager.data[1].skinData.isUnlocked);
        Assert.False(Main.skinSOManager.data[2].skinData.isUnlocked);
        Post(300);
        Run("wait 0.1");
        // The button is read only after 0.1 seconds of frames have run since the post.
        Assert.True(Find<Button>(5, "confirmBut").interactable);

        Scene.Load();
        Post(350);
        Assert.True(Main.skinSOManager.data[1].skinData.isUnlocked);
    }

    static void Post(int score)
    {
        // Builds the RecordScore payload with the score under "Score" and posts it directly,
        // without playing a run.
        System.Collections.Generic.Dictionary<string, object> data = new System.Collections.Generic.Dictionary<string, object>();
        data["Score"] = score;
        NotificationCenter.Instance.PostNotification(NotificationCenter.EventName.RecordScore, data);
    }
}
