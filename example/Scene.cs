/*
 * Builds the game's scene in code: a Canvas with the eight screens, each given a 0.5 s placeholder
 * timeline and its buttons, a skin template and the sound icons registered in Resources, the
 * manager objects, the Game object whose ClipPlayer plays the rabbit and woman, and a MainProcess,
 * or a TestingMainProcess when a test state is given, wired to all of them. Art, clips,
 * controllers and timelines are empty objects from Named that carry only a name.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

/// <summary>
/// Builds the scene that Unity would load for the game, with blank placeholder art, and loads it.
/// </summary>
public static class Scene
{
    /// <summary>
    /// With a testState (a Transition name) the scene holds TestingMainProcess in place of
    /// MainProcess.
    /// </summary>
    public static void Load(string testState = null)
    {
        // The building is done by the Build callback handed to PlayerLoop.LoadScene, not by Load
        // itself.
        PlayerLoop.LoadScene(() => Build(testState));
    }

    static void Build(string testState)
    {
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));

        GameObject menu = Screen("Menu", canvas, "SelectModeBut", "selectSkinBut", "selectLeaderboardBut", "settingBut");
        UI("typeNameField", menu, typeof(InputField));

        GameObject selectMode = Screen("SelectMode", canvas, "startGameTimeBut", "startGameUnlimitedBut", "BackBut");
        GameObject intro = Screen("Intro", canvas);

        GameObject play = Screen("Play", canvas);
        UI("timesUp", play);
        // The score starts at "0" and the timer at "01:30".
        UI("Text", UI("scoreImage", play), typeof(Text)).GetComponent<Text>().text = "0";
        UI("Text", UI("timeCounterImage", play), typeof(Text)).GetComponent<Text>().text = "01:30";

        GameObject end = Screen("End", canvas, "playAgainBut", "homeBut");
        UI("scoreText", end, typeof(Text));

        GameObject skin = Screen("Skin", canvas, "confirmBut", "cancelBut");
        // Scroll sits under Skin/Bg; its width of 600 is the page width that ScrollSnapRect.Init
        // reads, and Content starts with no pages.
        GameObject scroll = UI("Scroll", UI("Bg", skin), typeof(ScrollSnapRect));
        scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 400);
        UI("Content", scroll);

        GameObject leaderboard = Screen("Leaderboard", canvas, "BackBut");
        UI("timeModeText", leaderboard, typeof(Text));
        UI("unlimitedModeText", leaderboard, typeof(Text));

        GameObject setting = Screen("Setting", canvas, "closeBut");
        GameObject bg = UI("Bg", setting);
        UI("tutorialBut", bg, typeof(Button));
        UI("teamBut", bg, typeof(Button));
        UI("soundBarToggle", bg, typeof(Toggle)).GetComponent<Toggle>().isOn = true;
        // Index 0 is the off icon and index 1 the on icon; the same array is registered below as
        // "SoundIcons", and sound starts on.
        Sprite[] soundIcons = { Named<Sprite>("soundOff"), Named<Sprite>("soundOn") };
        UI("soundImage", bg, typeof(Image)).GetComponent<Image>().sprite = soundIcons[1];
        UI("tutorial", setting);
        UI("Link", UI("template", UI("team", setting)), typeof(Button));

        GameObject templateSkin = new GameObject("TemplateSkin", typeof(RectTransform));
        UI("skinImage", templateSkin, typeof(Image));
        UI("nameImage", templateSkin, typeof(Image));
        // Registering TemplateSkin as a prefab takes it out of the scene's roots, so it is never
        // part of a screen.
        Resources.Add("TemplateSkin", templateSkin);
        Resources.Add("SoundIcons", soundIcons);

        GameObject sound = new GameObject("SoundManager", typeof(SoundManager));
        // BG must stay the first child: Program.Screen reads child 0 to report the music.
        Child("BG", sound, typeof(AudioSource));
        Child("FX", sound, typeof(AudioSource));
        sound.GetComponent<SoundManager>().buttonClicked = Named<AudioClip>("click");
        sound.GetComponent<SoundManager>().timesUp = Named<AudioClip>("timesUp");

        new GameObject("AdManager", typeof(AdManager));
        new GameObject("TimelineController", typeof(TimelineController));
        new GameObject("AchievementManager", typeof(AchievementManager));
        new GameObject("CameraRoot", typeof(Animator));

        GameObject game = new GameObject("Game", typeof(ClipPlayer));
        // The SendMessage calls from ClipPlayer reach the components on these two objects, such as
        // their AnimationEvents, which MainProcess is given below.
        Animator rabbit = Child("Rabbit", game, typeof(Animator), typeof(AnimationEvents)).GetComponent<Animator>();
        Animator woman = Child("Woman", game, typeof(Animator), typeof(AnimationEvents)).GetComponent<Animator>();
        Child("Herb", game);
        Animator leaf = Child("Leaf", game, typeof(Animator)).GetComponent<Animator>();
        // The woman's controller starts with no drop chosen.
        woman.SetInteger("drop", -1);
        // ClipPlayer uses these two animators from its Start and every Update.
        game.GetComponent<ClipPlayer>().rabbit = rabbit;
        game.GetComponent<ClipPlayer>().woman = woman;

        GameObject main = new GameObject("MainProcess");
        MainProcess mainProcess;
        if (testState == null)
        {
            mainProcess = main.AddComponent<MainProcess>();
        }
        else
        {
            TestingMainProcess testing = main.AddComponent<TestingMainProcess>();
            // The name is parsed as a Transition; Enum.Parse throws ArgumentException for a name
            // that Transition lacks.
            testing.testState = Enum.Parse<Transition>(testState);
            mainProcess = testing;
        }
        // This order sets the indices the states use: End reads gameStep[4] and Leaderboard
        // gameStep[6].
        mainProcess.gameStep = new[] { menu, selectMode, intro, play, end, skin, leaderboard, setting };
        mainProcess.skinSOManager = Skins(3);
        mainProcess.aesRabbit = rabbit.GetComponent<AnimationEvents>();
        mainProcess.aesWoman = woman.GetComponent<AnimationEvents>();
        mainProcess.rabbitAnim = rabbit;
        mainProcess.womanAnim = woman;
        mainProcess.leafAnim = leaf;
    }

    /// <summary>
    /// The first skin is unlocked.
    /// </summary>
    static SkinSOManager Skins(int count)
    {
        SkinSOManager skins = new SkinSOManager();
        for (int i = 0; i < count; i++)
        {
            SkinSOManager.SkinSO skin = new SkinSOManager.SkinSO();
            // Only skin 0 starts unlocked.
            skin.skinData.isUnlocked = i == 0;
            // Names follow the index: skin 1 gets "skin1Locked", "skin1", "skin1Name",
            // "skin1Condition" and controllers "rabbit1", "woman1", "leaf1".
            skin.skinData.skinLocked = Named<Sprite>("skin" + i + "Locked");
            skin.skinData.skinUnlocked = Named<Sprite>("skin" + i);
            skin.skinData.skinName = Named<Sprite>("skin" + i + "Name");
            skin.skinData.condition = Named<Sprite>("skin" + i + "Condition");
            skin.skinData.rabbitController = Named<RuntimeAnimatorController>("rabbit" + i);
            skin.skinData.womanController = Named<RuntimeAnimatorController>("woman" + i);
            skin.skinData.leafController = Named<RuntimeAnimatorController>("leaf" + i);
            skin.characterSoundFX.soundFX_rabbit = Named<AudioClip>("rabbit" + i);
            skin.characterSoundFX.soundFX_knock = Named<AudioClip>("knock" + i);
            skin.characterSoundFX.soundFX_womanScream = Named<AudioClip>("scream" + i);
            // Index 0 is the herb drop and 1 the hand drop, the same numbers as the woman's "drop"
            // parameter in ClipPlayer.
            skin.characterSoundFX.soundFX_drop = new[] { Named<AudioClip>("herbDrop" + i), Named<AudioClip>("handDrop" + i) };
            skins.data.Add(skin);
        }
        return skins;
    }

    /// <summary>
    /// A screen with a 0.5 s placeholder timeline and the buttons named.
    /// </summary>
    static GameObject Screen(string name, GameObject canvas, params string[] buttons)
    {
        GameObject screen = UI(name, canvas, typeof(PlayableDirector));
        // Named after its screen, as "MenuTimeline", with every screen lasting 0.5 s.
        PlayableAsset timeline = Named<PlayableAsset>(name + "Timeline");
        timeline.duration = 0.5;
        screen.GetComponent<PlayableDirector>().playableAsset = timeline;
        foreach (string button in buttons)
        {
            // Buttons are direct children of the screen, so the states reach them with
            // rootTransform.Find(name).
            UI(button, screen, typeof(Button));
        }
        return screen;
    }

    static GameObject UI(string name, GameObject parent, params Type[] types)
    {
        // RectTransform always comes first: UI("Text", x, typeof(Text)) builds an object with
        // RectTransform and Text.
        return Child(name, parent, types.Prepend(typeof(RectTransform)).ToArray());
    }

    static GameObject Child(string name, GameObject parent, params Type[] types)
    {
        GameObject child = new GameObject(name, types);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static T Named<T>(string name) where T : UnityEngine.Object, new()
    {
        // The new() constraint lets Named make any asset type empty, with only its name set.
        T placeholder = new T();
        placeholder.name = name;
        return placeholder;
    }
}
