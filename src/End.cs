/*
 * Runs the End screen as a state of the game's state machine. DoBeforeEntering looks up the
 * screen's widgets in gameStep[4] and registers the two button listeners, once only, guarded by
 * isAllRefSetting; Init then shows MainProcess.totalGameScore and resets goNextState to stay. A
 * click only stores the wanted transition, and Reason passes it to MainProcess.SetTransition.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// End screen: shows the run's score, then plays again or goes home.
/// </summary>
public class End : FSMState
{
    /// <summary>
    /// Guards the lookups and listeners so that entering again does not add a second listener to
    /// each button.
    /// </summary>
    bool isAllRefSetting = false;

    Transform rootTransform;
    Text scoreText;
    Button playAgainBut, homeBut;

    Transition goNextState;

    public End()
    {
        stateID = StateID.End;
    }

    public override void Init()
    {
        // Transition.End means "stay".
        goNextState = Transition.End;
        scoreText.text = SimpleSingleton<MainProcess>.Instance.totalGameScore.ToString();
    }

    public override void Reason()
    {
        if (goNextState != Transition.End)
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
            rootTransform = SimpleSingleton<MainProcess>.Instance.gameStep[4].transform;
            scoreText = rootTransform.Find("scoreText").GetComponent<Text>();
            playAgainBut = rootTransform.Find("playAgainBut").GetComponent<Button>();
            homeBut = rootTransform.Find("homeBut").GetComponent<Button>();

            RegisterEvent();
            isAllRefSetting = true;
        }
    }

    void RegisterEvent()
    {
        playAgainBut.onClick.AddListener(() =>
        {
            SimpleSingleton<SoundManager>.Instance.ClickedButton();
            goNextState = Transition.Play;
        });

        homeBut.onClick.AddListener(() =>
        {
            SimpleSingleton<SoundManager>.Instance.ClickedButton();
            goNextState = Transition.Menu;
        });
    }
}
