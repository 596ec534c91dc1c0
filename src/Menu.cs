/*
 * Drives the main menu screen as one state of the game's state machine. On first entry it finds
 * the menu's buttons and name field under gameStep[0], seeds an empty saved leaderboard if none
 * exists, and wires the click handlers. Each handler only records a pending transition in
 * goNextState, and Reason then hands it to MainProcess.SetTransition, so the switch happens on the
 * state machine's own update rather than inside the click. Init restores mute, the skin animators
 * and the player name, and resets goNextState so a re-entered menu stays put.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : FSMState
{
    /// <summary>
    /// Guards the one-time lookup and listener wiring in DoBeforeEntering; running RegisterEvent
    /// again would stack duplicate listeners on each button.
    /// </summary>
    bool isAllRefSetting = false;

    Transform rootTransform;
    Button selectModeBut, selectSkinBut, selectLeaderboardBut, settingBut;
    InputField typeNameField;

    Transition goNextState;

    public Menu()
    {
        stateID = StateID.Menu;
    }

    /// <summary>
    /// Init reads typeNameField and selectModeBut, so it relies on DoBeforeEntering having resolved
    /// them first. A missing "soundBarToggle" key reads as 0, which converts to false and leaves
    /// sound unmuted; any non-zero value mutes.
    /// </summary>
    public override void Init()
    {
        SimpleSingleton<SoundManager>.Instance.SetMute(System.Convert.ToBoolean(PlayerPrefs.GetInt("soundBarToggle")));      

        // The saved skin index selects one entry of skinSOManager.data, whose three controllers
        // are put on the rabbit, woman and leaf animators together so all three share one skin.
        var skinIndex = SimpleSingleton<MainProcess>.Instance.SkinIndex;
        var skinSOManager = SimpleSingleton<MainProcess>.Instance.skinSOManager;
        SimpleSingleton<MainProcess>.Instance.rabbitAnim.runtimeAnimatorController = skinSOManager.data[skinIndex].skinData.rabbitController;
        SimpleSingleton<MainProcess>.Instance.womanAnim.runtimeAnimatorController = skinSOManager.data[skinIndex].skinData.womanController;
        SimpleSingleton<MainProcess>.Instance.leafAnim.runtimeAnimatorController = skinSOManager.data[skinIndex].skinData.leafController;
        //reset the behavoir for each transiction
        typeNameField.text = SimpleSingleton<MainProcess>.Instance.PlayerName;

        // Starting a game is allowed only once a non-empty name exists, the same rule
        // isTypeNameFieldTyping applies while the player types.
        if(SimpleSingleton<MainProcess>.Instance.PlayerName.Length < 1)
        {
            selectModeBut.interactable = false;
        }
        else
        {
           selectModeBut.interactable =  true;
        }

        // Transition.Menu is the stay value that Reason ignores.
        goNextState = Transition.Menu;
    }

    public override void Reason()
    {
        if (goNextState != Transition.Menu)
        {
            SimpleSingleton<MainProcess>.Instance.SetTransition(goNextState);
        }
    }

    public override void Act()
    {

    }

    public override void DoBeforeEntering()
    {
        if (!isAllRefSetting)
        {
            rootTransform = SimpleSingleton<MainProcess>.Instance.gameStep[0].transform;
            selectModeBut = rootTransform.Find("SelectModeBut").GetComponent<Button>();
            selectSkinBut = rootTransform.Find("selectSkinBut").GetComponent<Button>();
            selectLeaderboardBut = rootTransform.Find("selectLeaderboardBut").GetComponent<Button>();
            settingBut = rootTransform.Find("settingBut").GetComponent<Button>();
            typeNameField = rootTransform.Find("typeNameField").GetComponent<InputField>();

            CheckLocalData();
            RegisterEvent();
            isAllRefSetting = true;
        }
    }

    public override void DoBeforeLeaving()
    {

    }

    /// <summary>
    /// PlayerPrefs.GetString returns an empty string when the key is absent, so this runs on a
    /// first launch and stores a leaderboard with two empty lists. Play.SendRecord later parses
    /// this key and appends to those lists, so it needs them to exist.
    /// </summary>
    void CheckLocalData()
    {
        string leaderboardData = PlayerPrefs.GetString("newLocalLeaderboardData");
        if (leaderboardData == string.Empty)
        {
            SimpleSingleton<MainProcess>.Instance.localLeaderboard.TimeMode = new System.Collections.Generic.List<MainProcess.LeaderboardObject>();
            SimpleSingleton<MainProcess>.Instance.localLeaderboard.UnlimitedMode = new System.Collections.Generic.List<MainProcess.LeaderboardObject>();

            string json = JsonUtility.ToJson(SimpleSingleton<MainProcess>.Instance.localLeaderboard);
            PlayerPrefs.SetString("newLocalLeaderboardData", json);
        }
    }
    
    void RegisterEvent()
    {
        selectModeBut.onClick.AddListener(() =>
        {
            SimpleSingleton<SoundManager>.Instance.ClickedButton();
            goNextState = Transition.SelectMode;
        });

        selectSkinBut.onClick.AddListener(() =>
        {
            SimpleSingleton<SoundManager>.Instance.ClickedButton();
            goNextState = Transition.Skin;
        });

        selectLeaderboardBut.onClick.AddListener(() =>
        {
            SimpleSingleton<SoundManager>.Instance.ClickedButton();
            goNextState = Transition.Leaderboard;
        });

        settingBut.onClick.AddListener(() =>
        {
            SimpleSingleton<SoundManager>.Instance.ClickedButton();
            goNextState = Transition.Setting;
        });

        // Every edit copies the field text into MainProcess.PlayerName, which Play.SendRecord
        // later uses as the record's name.
        typeNameField.onValueChanged.AddListener((string a) => 
        {
            isTypeNameFieldTyping();
        });
    }
    void isTypeNameFieldTyping()
    {
        SimpleSingleton<MainProcess>.Instance.PlayerName = typeNameField.text;
        if (SimpleSingleton<MainProcess>.Instance.PlayerName.Length < 1)
        {
            selectModeBut.interactable = false;
        }
        else
        {
            selectModeBut.interactable = true;
        }
    }

}
