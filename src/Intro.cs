using UnityEngine;

/// <summary>
/// Intro screen: moves on to Play after 3 seconds.
/// </summary>
public class Intro : FSMState
{
    Transition goNextState;

    public Intro()
    {
        stateID = StateID.Intro;
    }

    public override void Init()
    {
        // Transition.Intro means "stay".
        goNextState = Transition.Intro;
    }

    public override void Reason()
    {
        if (goNextState != Transition.Intro)
        {
            SimpleSingleton<MainProcess>.Instance.SetTransition(goNextState);
        }
    }

    public override void Act()
    {
        // The counter was reset when this screen was shown; with reset false it stays true.
        if (SimpleSingleton<MainProcess>.Instance.StartTimeCounter(3, false))
        {
            goNextState = Transition.Play;
        }
    }
}
