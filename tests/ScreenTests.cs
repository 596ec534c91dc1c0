/*
 * Checks the screens around play: start-up with saved settings, name entry, mode choice, intro
 * timing, timeline-driven screen changes, leaderboard, skin pages, settings popups, muting, the ad
 * handler log and the start state used for testing. Each test loads a scene, drives it with host
 * commands and reads gameStep screens by index, PlayerPrefs and the printed output. The indexes
 * used are 0 menu, 1 mode select, 5 skin, 6 leaderboard and 7 settings.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : SceneTest
{
    static AudioSource Music
    {
        // The first child of SoundManager's object holds the music source. In the stub, isPlaying
        // only follows Play and Stop.
        get { return SimpleSingleton<SoundManager>.Instance.transform.GetChild(0).GetComponent<AudioSource>(); }
    }

    [Fact]
    public void StartShowsMenuWithSavedSettingsAndSeedsEmptyLeaderboardOnce()
    {
        Scene.Load();
        Assert.Equal("Menu", Shown);
        // On a first start with no saved data, an empty list for each mode is written.
        Assert.Equal("{\"TimeMode\":[],\"UnlimitedMode\":[]}", PlayerPrefs.GetString("newLocalLeaderboardData"));
        Assert.Contains("HandleAdLoaded event received", output.ToString());
        Assert.True(Music.isPlaying);

        string saved = "{\"TimeMode\":[{\"score\":4,\"name\":\"Bo\"}],\"UnlimitedMode\":[]}";
        PlayerPrefs.SetString("newLocalLeaderboardData", saved);
        PlayerPrefs.SetInt("soundBarToggle", 1);
        PlayerPrefs.SetInt("SkinIndex", 2);
        PlayerPrefs.SetString("PlayerName", "Bo");
        Scene.Load();
        // A second load keeps existing data, so the seed is written only when none is saved.
        Assert.Equal(saved, PlayerPrefs.GetString("newLocalLeaderboardData"));
        // A saved soundBarToggle of 1 means muted, so the music does not start.
        Assert.False(Music.isPlaying);
        Assert.Equal("Bo", Find<InputField>(0, "typeNameField").text);
        Assert.True(Find<Button>(0, "SelectModeBut").interactable);
        Assert.Equal("rabbit2", Main.rabbitAnim.runtimeAnimatorController.name);
        Assert.Equal("woman2", Main.womanAnim.runtimeAnimatorController.name);
        // SkinIndex 2 selects the controllers whose names end in 2.
        Assert.Equal("leaf2", Main.leafAnim.runtimeAnimatorController.name);
    }

    [Fact]
    public void NameIsSavedAndAnEmptyNameBlocksTheModeButton()
    {
        Scene.Load();
        Assert.False(Find<Button>(0, "SelectModeBut").interactable);
        Run("type Ann");
        Assert.Equal("Ann", PlayerPrefs.GetString("PlayerName"));
        Assert.True(Find<Button>(0, "SelectModeBut").interactable);
        // "type" with no text clears the name, so the button disables and the click leaves the
        // menu shown.
        Run("type", "click SelectModeBut", "wait 1");
        Assert.False(Find<Button>(0, "SelectModeBut").interactable);
        Assert.Equal("Menu", Shown);
    }

    [Fact]
    public void ModeChoiceSetsTheModeBeforeIntroAndBackGoesToMenu()
    {
        Scene.Load();
        Run("type Ann", "click SelectModeBut", "wait 1", "click BackBut", "wait 1");
        Assert.Equal("Menu", Shown);
        Run("click SelectModeBut", "wait 1", "click startGameUnlimitedBut");
        Assert.Equal(MainProcess.GameMode.Unlimited, Main.currentGameMode);
        // The mode is set on the click, while the select screen is still shown; Intro appears one
        // second later.
        Assert.Equal("SelectMode", Shown);
        Run("wait 1");
        Assert.Equal("Intro", Shown);
    }

    [Fact]
    public void IntroMovesToPlayAfterThreeSeconds()
    {
        Scene.Load();
        Run("type Ann", "click SelectModeBut", "wait 1", "click startGameTimeBut");
        Until(() => Shown == "Intro");
        Run("wait 2.9");
        Assert.Equal("Intro", Shown);
        Run("wait 0.7");
        // Intro hands over to Play between 2.9 and 3.6 seconds after it appears.
        Assert.Equal("Play", Shown);
    }

    [Fact]
    public void ScreenChangesOnlyOnceTheTimelineIsRewound()
    {
        Scene.Load();
        PlayableDirector menuTimeline = Main.gameStep[0].GetComponent<PlayableDirector>();
        Run("type Ann", "click SelectModeBut");
        Assert.Equal("Menu", Shown);
        // Right after the click the menu timeline is partway through and the menu is still shown.
        Assert.InRange(menuTimeline.time, 0.3, 0.45);
        Run("wait 0.5");
        Assert.Equal("SelectMode", Shown);
        // The screen changes only once the timeline's time is back at 0. The stub's director only
        // moves time forward, so the game sets the time itself.
        Assert.Equal(0.0, menuTimeline.time);

        PlayableDirector selectTimeline = Main.gameStep[1].GetComponent<PlayableDirector>();
        SimpleSingleton<TimelineController>.Instance.PlayBackwards(Main.gameStep[1]);
        SimpleSingleton<TimelineController>.Instance.Play();
        Run("wait 0.2");
        // The test expects the select timeline at exactly 0.5 after Play follows PlayBackwards and
        // 0.2 seconds pass.
        Assert.Equal(0.5, selectTimeline.time);
    }

    [Fact]
    public void LeaderboardShowsEachModeApartHighestFirst()
    {
        PlayerPrefs.SetString("newLocalLeaderboardData", "{\"TimeMode\":[{\"score\":3,\"name\":\"Al\"},{\"score\":9,\"name\":\"Bo\"}],\"UnlimitedMode\":[{\"score\":5,\"name\":\"Cy\"}]}");
        Scene.Load();
        Run("click selectLeaderboardBut", "wait 1");
        // Each mode is listed in its own text, sorted by score descending, as "name score" lines
        // joined by newlines.
        Assert.Equal("Bo 9\nAl 3", Find<Text>(6, "timeModeText").text);
        Assert.Equal("Cy 5", Find<Text>(6, "unlimitedModeText").text);
        Run("click BackBut", "wait 1");
        Assert.Equal("Menu", Shown);
    }

    [Fact]
    public void SkinConfirmSavesAnUnlockedPageAndCancelKeepsTheOldSkin()
    {
        Scene.Load();
        Run("click selectSkinBut", "wait 1");
        Transform pages = Main.gameStep[5].transform.Find("Bg/Scroll/Content");
        Assert.Equal(3, pages.childCount);
        Assert.Equal("skin0", pages.GetChild(0).GetChild(0).GetComponent<Image>().sprite.name);
        // A locked page shows a Locked sprite as its first child and the unlock condition as its
        // second.
        Assert.Equal("skin1Locked", pages.GetChild(1).GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal("skin1Condition", pages.GetChild(1).GetChild(1).GetComponent<Image>().sprite.name);

        Run("drag -650", "click confirmBut", "wait 1");
        Assert.Equal("Skin", Shown);
        // Drag -650 reaches page 1, a locked skin, so confirm does nothing and stays disabled.
        Assert.False(Find<Button>(5, "confirmBut").interactable);

        Main.skinSOManager.data[1].skinData.isUnlocked = true;
        // The unlock is made directly, and 0.1 seconds pass before clicking so the button can
        // enable.
        Run("wait 0.1", "click confirmBut", "wait 1");
        Assert.Equal("Menu", Shown);
        Assert.Equal(1, PlayerPrefs.GetInt("SkinIndex"));
        Assert.Equal("rabbit1", Main.rabbitAnim.runtimeAnimatorController.name);

        // Drag 600 scrolls back toward page 0, and cancel leaves the saved skin as it was.
        Run("click selectSkinBut", "wait 1", "drag 600", "click cancelBut", "wait 1");
        Assert.Equal("Menu", Shown);
        Assert.Equal(1, PlayerPrefs.GetInt("SkinIndex"));
    }

    [Fact]
    public void SettingsShowOnePopupOpenTheLinkAndToggleTheSound()
    {
        Scene.Load();
        Run("click settingBut", "wait 1", "click tutorialBut");
        Assert.True(Main.gameStep[7].transform.Find("tutorial").gameObject.activeSelf);
        Run("click teamBut");
        Assert.True(Main.gameStep[7].transform.Find("team").gameObject.activeSelf);
        // Opening one popup hides the other.
        Assert.False(Main.gameStep[7].transform.Find("tutorial").gameObject.activeSelf);
        Run("click Link");
        // The host prints an "open" line with the link's address when the link is clicked.
        Assert.Contains("open https://team.example", output.ToString());

        Run("toggle soundBarToggle");
        Assert.False(Music.isPlaying);
        Assert.Equal("soundOff", Find<Image>(7, "Bg/soundImage").sprite.name);

        Scene.Load();
        // The muted setting survives a reload, and the toggle reads off.
        Assert.False(Music.isPlaying);
        Run("click settingBut", "wait 1");
        Assert.False(Find<Toggle>(7, "Bg/soundBarToggle").isOn);
        Run("toggle soundBarToggle");
        Assert.True(Music.isPlaying);
        Assert.Equal("soundOn", Find<Image>(7, "Bg/soundImage").sprite.name);
        Run("click closeBut", "wait 1");
        Assert.Equal("Menu", Shown);
    }

    [Fact]
    public void MutedGameMakesNoSound()
    {
        PlayerPrefs.SetInt("soundBarToggle", 1);
        StartRun("startGameUnlimitedBut");
        HitHerb();
        Until(() => Shown == "End");
        // The stub's PlayOneShot prints regardless of mute, so no "sound " line means the game
        // never called it.
        Assert.DoesNotContain("sound ", output.ToString());
    }

    [Fact]
    public void BannerAndRewardedVideoHandlersRunInOrder()
    {
        Scene.Load();
        Assert.Contains("HandleAdLoaded event received", output.ToString());
        SimpleSingleton<AdManager>.Instance.RequestRewardBasedVideo();
        string log = output.ToString();
        int opened = log.IndexOf("HandleRewardBasedVideoOpened");
        int started = log.IndexOf("HandleRewardBasedVideoStarted");
        int rewarded = log.IndexOf("HandleRewardBasedVideoRewarded event received for 10 coins");
        int closed = log.IndexOf("HandleRewardBasedVideoClosed");
        // A handler missing from the log gives -1 and breaks the chain, so this checks both that
        // each handler ran and their order.
        Assert.True(0 <= opened && opened < started && started < rewarded && rewarded < closed);
        Assert.Contains("HandleRewardBasedVideoLoaded", log);
    }

    [Fact]
    public void TestingStartGoesFromMenuToTheTestState()
    {
        // The state name makes the scene start in Menu and move to that state one second later.
        Scene.Load("Leaderboard");
        Assert.Equal("Menu", Shown);
        Run("wait 1");
        Assert.Equal("Leaderboard", Shown);
        Assert.Equal(StateID.Leaderboard, Main.GetCurrentState.ID);
    }
}
