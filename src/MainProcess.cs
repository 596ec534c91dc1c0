/*
 * Runs the game's screens as a state machine. Start requests a banner ad, builds the states and
 * shows the first screen object, and FixedUpdate then has the current state Reason and Act on each
 * fixed step. Each state pairs with the gameStep object at index StateID minus one, so gameStep[0]
 * is the menu. Player name and skin index are kept in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// https://www.raywenderlich.com/120-finite-state-machines-with-unity-and-c
/// </summary>
public class MainProcess : SimpleSingleton<MainProcess> {

    protected FSMSystem fsm;
    public GameObject[] gameStep;
    private float counterTimer = 0f;
    public SkinSOManager skinSOManager;
    public AnimationEvents aesRabbit = null;
    public AnimationEvents aesWoman = null;
    private int currentSkinIndex = 0;

    // =========== Play Data ============ //
    [HideInInspector] public GameMode currentGameMode = GameMode.Time;
    [HideInInspector] public int totalGameScore = 0;
    [HideInInspector] public float totalGameTime = 0;
    [Serializable] public class LeaderboardObject {
        public int score = 0;
        public string name = string.Empty;
    }
    public class Response<T> {
        public List<T> TimeMode = null;
        public List<T> UnlimitedMode = null;
    }
    public enum GameMode { Time, Unlimited }
    // =================================== //

    // ========== Character component ========= //
    public Animator womanAnim, rabbitAnim;
    public Animator leafAnim;
    // ======================================= //

    // Start is called before the first frame update
    public virtual void Start() {
        SimpleSingleton<AdManager>.Instance.RequestBanner();
        MakeFSM();
        SetStepView(0);
    }

    // FixedUpdate is called at a fixed time step
    public virtual void FixedUpdate() {
        fsm.CurrentState.Reason();
        fsm.CurrentState.Act();
    }

    /// <summary>
    /// Only the transitions added here are allowed. Each Transition leads to the StateID with the
    /// same name and number, which SetTransition relies on when it picks the screen to show.
    /// </summary>
    public virtual void MakeFSM() {

        Menu menu = new Menu();
        menu.AddTransition(Transition.SelectMode, StateID.SelectMode);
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

    public virtual void SetTransition(Transition t) {
        // Each call steps the current screen's timeline back by one frame, and the state changes
        // only when it reaches zero. Callers must therefore keep calling every frame: a 1 s
        // timeline at 0.02 s per frame needs about 50 calls.
        if (SimpleSingleton<TimelineController>.Instance.PlayBackwards(gameStep[(int)fsm.CurrentStateID - 1]) <= 0) {
            fsm.PerformTransition(t);
            // Uses the transition's number, so Transition.End (5) shows gameStep[4].
            SetStepView((int)t - 1);
        }
    }

    public FSMState GetCurrentState {
        get {
            return fsm.CurrentState;
        }
    }

    void SetStepView(int stepIndex) {
        // Shows only the object at stepIndex and hides all others. An index outside the array
        // hides them all.
        for (int i = 0; i < gameStep.Length; i++) {
            if (i == stepIndex) {
                gameStep[i].SetActive(true);
            } else {
                gameStep[i].SetActive(false);
            }
        }
        // Restarts the shared counter so that a timed wait on the new screen starts from zero.
        counterTimer = 0;
    }

    /// <summary>
    /// Adds this frame's delta to one counter shared by all callers and returns true once it
    /// exceeds time. With reset the counter restarts, so it fires again after another period;
    /// otherwise it stays true on later calls. For example, time 2 at 0.02 s per call first returns
    /// true on about the 101st call.
    /// </summary>
    public bool StartTimeCounter(float time, bool reset) {
        counterTimer += Time.deltaTime;
        if (counterTimer > time) {
            if (reset) {
                counterTimer = 0f;
            }
            return true;
        }

        return false;
    }

    private string playerName = string.Empty;
    public string PlayerName {
        get {
            // Read from PlayerPrefs on every get, so the saved value wins over the field.
            playerName = PlayerPrefs.GetString("PlayerName");
            playerName = playerName.Length < 1 ? string.Empty : playerName;
            return playerName;
        }
        set {
            playerName = value;
            PlayerPrefs.SetString("PlayerName", playerName);
        }
    }

    //Leaderboard
    public Response<LeaderboardObject> localLeaderboard = new Response<LeaderboardObject>();

    public int SkinIndex {
        get {
            // Read from PlayerPrefs on each get, giving 0 when nothing is saved. It indexes
            // skinSOManager.data, so it must stay within that array.
            currentSkinIndex = PlayerPrefs.GetInt("SkinIndex");
            return currentSkinIndex;
        }

        set {
            currentSkinIndex = value;
            PlayerPrefs.SetInt("SkinIndex", currentSkinIndex);
        }
    }
}
