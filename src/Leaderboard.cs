/*
 * Runs the Leaderboard screen as a state. DoBeforeEntering finds the two texts and the back button
 * in gameStep[6] once and registers the button's listener; each Init reads the saved leaderboard
 * from PlayerPrefs, stores it on MainProcess and fills each mode's text with RecordLines. The back
 * click only sets goNextState, which Reason hands to MainProcess.SetTransition.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Leaderboard screen: the saved local records of each GameMode apart, highest score first.
/// </summary>
public class Leaderboard : FSMState
{
    bool isAllRefSetting = false;

    Transform rootTransform;
    Text timeModeText, unlimitedModeText;
    Button BackBut;

    Transition goNextState;

    public Leaderboard()
    {
        stateID = StateID.Leaderboard;
    }

    public override void Init()
    {
        // Transition.Leaderboard means "stay".
        goNextState = Transition.Leaderboard;

        // Menu seeds the saved leaderboard on first run, so it is always there.
        MainProcess.Response<MainProcess.LeaderboardObject> localLeaderboard = JsonUtility.FromJson<MainProcess.Response<MainProcess.LeaderboardObject>>(PlayerPrefs.GetString("newLocalLeaderboardData"));
        // The parsed records, sorted by the two lines below, replace MainProcess's copy on each
        // entry.
        SimpleSingleton<MainProcess>.Instance.localLeaderboard = localLeaderboard;
        timeModeText.text = RecordLines(localLeaderboard.TimeMode);
        unlimitedModeText.text = RecordLines(localLeaderboard.UnlimitedMode);
    }

    public override void Reason()
    {
        if (goNextState != Transition.Leaderboard)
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
            // Index 6 is the Leaderboard screen in Scene's gameStep order.
            rootTransform = SimpleSingleton<MainProcess>.Instance.gameStep[6].transform;
            timeModeText = rootTransform.Find("timeModeText").GetComponent<Text>();
            unlimitedModeText = rootTransform.Find("unlimitedModeText").GetComponent<Text>();
            BackBut = rootTransform.Find("BackBut").GetComponent<Button>();

            RegisterEvent();
            isAllRefSetting = true;
        }
    }

    void RegisterEvent()
    {
        BackBut.onClick.AddListener(() =>
        {
            SimpleSingleton<SoundManager>.Instance.ClickedButton();
            goNextState = Transition.Menu;
        });
    }

    /// <summary>
    /// One "name score" line a record, highest score first.
    /// </summary>
    string RecordLines(List<MainProcess.LeaderboardObject> records)
    {
        // Sorts the list in place, so the records on MainProcess come out sorted too: scores 5,
        // 12, 8 give the lines for 12, 8, 5. An empty list gives an empty text.
        records.Sort((a, b) => b.score.CompareTo(a.score));
        return string.Join("\n", records.ConvertAll(record => record.name + " " + record.score));
    }
}
