/*
 * Handles the mode-choice screen under gameStep[1]. Either start button stores its GameMode in
 * MainProcess.currentGameMode, which Play reads for its timer and end rules, and requests
 * Transition.Intro, while the back button requests Transition.Menu. As in the other states, clicks
 * only set goNextState, and Reason forwards it to MainProcess.SetTransition.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectMode : FSMState
{
    bool isAllRefSetting = false;

    Transform rootTransform;
    Button startGameTimeBut, startGameUnlimitedBut, BackBut;

    Transition goNextState;

    public SelectMode()
    {
        stateID = StateID.SelectMode;
    }

    /// <summary>
    /// Resetting to the state's own Transition keeps a re-entered screen from leaving at once with
    /// the choice made on the last visit.
    /// </summary>
    public override void Init()
    {
        goNextState = Transition.SelectMode;
    }

    public override void Reason()
    {
        if (goNextState != Transition.SelectMode)
        {
            SimpleSingleton<MainProcess>.Instance.SetTransition(goNextState);
        }
    }

    public override void Act()
    {

    }

    public override void DoBeforeEntering()
    {
        // The lookup and listener wiring run only once, since repeating them would attach
        // duplicate click handlers.
        if (!isAllRefSetting)
        {
            rootTransform = SimpleSingleton<MainProcess>.Instance.gameStep[1].transform;
            startGameTimeBut = rootTransform.Find("startGameTimeBut").GetComponent<Button>();
            startGameUnlimitedBut = rootTransform.Find("startGameUnlimitedBut").GetComponent<Button>();
            BackBut = rootTransform.Find("BackBut").GetComponent<Button>();

            RegisterEvent();
            isAllRefSetting = true;
        }
    }

    public override void DoBeforeLeaving()
    {

    }

    void RegisterEvent()
    {
        startGameTimeBut.onClick.AddListener(() =>
        {
            isStartGameButClicked(MainProcess.GameMode.Time);
        });

        startGameUnlimitedBut.onClick.AddListener(() =>
        {
            isStartGameButClicked(MainProcess.GameMode.Unlimited);
        });

        BackBut.onClick.AddListener(() =>
        {
            SimpleSingleton<SoundManager>.Instance.ClickedButton();
            goNextState = Transition.Menu;
        });
    }

    void isStartGameButClicked(MainProcess.GameMode gameMode)
    {
        SimpleSingleton<SoundManager>.Instance.ClickedButton();
        SimpleSingleton<MainProcess>.Instance.currentGameMode = gameMode;
        goNextState = Transition.Intro;
    }

}
