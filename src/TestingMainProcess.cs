/*
 * A MainProcess for testing. After the normal start, it requests the testState transition each
 * frame until the current state has the same name, so play can begin at a chosen screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestingMainProcess : MainProcess {
    public Transition testState;
    public override void Start() {
        base.Start();
        StartCoroutine(NextState());
    }

    IEnumerator NextState() {
        // StateID and Transition share names, so their strings are compared. Because SetTransition
        // waits for the current timeline to rewind, this loop usually runs for several frames.
        while (GetCurrentState.ID.ToString() != testState.ToString()) {
            SetTransition(testState);
            yield return null;
        }
    }

    /// <summary>
    /// Builds the same machine as the base, except that Menu can also go straight to Intro, Play
    /// and End. One transition from Menu therefore reaches any other state.
    /// </summary>
    public override void MakeFSM() {
        Menu menu = new Menu();
        menu.AddTransition(Transition.SelectMode, StateID.SelectMode);
        menu.AddTransition(Transition.Intro, StateID.Intro);
        menu.AddTransition(Transition.Play, StateID.Play);
        menu.AddTransition(Transition.End, StateID.End);
        menu.AddTransition(Transition.Setting, StateID.Setting);
        menu.AddTransition(Transition.Skin, StateID.Skin);
        menu.AddTransition(Transition.Leaderboard, StateID.Leaderboard);

        SelectMode selectMode = new SelectMode();
        selectMode.AddTransition(Transition.Menu, StateID.Menu);
        selectMode.AddTransition(Transition.Intro, StateID.Intro);

        Intro intro = new Intro();
        intro.AddTransition(Transition.Play, StateID.Play);

        Play play = new Play();
        play.AddTransition(Transition.End, StateID.End);

        End end = new End();
        end.AddTransition(Transition.Menu, StateID.Menu);
        end.AddTransition(Transition.Play, StateID.Play);

        Skin skin = new Skin();
        skin.AddTransition(Transition.Menu, StateID.Menu);

        Leaderboard lb = new Leaderboard();
        lb.AddTransition(Transition.Menu, StateID.Menu);

        Setting setting = new Setting();
        setting.AddTransition(Transition.Menu, StateID.Menu);

        fsm = new FSMSystem();
        fsm.AddState(menu);
        fsm.AddState(selectMode);
        fsm.AddState(intro);
        fsm.AddState(play);
        fsm.AddState(end);
        fsm.AddState(setting);
        fsm.AddState(skin);
        fsm.AddState(lb);
    }
}
