using System;
using System.Collections.Generic;

/// <summary>
/// StateIDs Enum type
/// </summary>
public enum StateID {
    /// <summary>
    /// These values, minus 1, index MainProcess.gameStep. They must match Transition and the order
    /// of gameStep.
    /// </summary>
    NullStateID = 0, // Use this ID to represent a non-existing State in your system
    Menu = 1,  // This state represents the menu.
    SelectMode = 2,
    Intro = 3,
    Play = 4,
    End = 5,
    Skin = 6,
    Leaderboard = 7,
    Setting = 8
}

/// <summary>
/// Transitions Enum type
/// </summary>
public enum Transition {
    /// <summary>
    /// Each Transition must equal the StateID it leads to, because SetStepView uses the Transition
    /// number.
    /// </summary>
    NullTransition = 0, // Use this transition to represent a non-existing transition in your system
    Menu = 1,
    SelectMode = 2,
    Intro = 3,
    Play = 4,
    End = 5,
    Skin = 6,
    Leaderboard = 7,
    Setting = 8
}

/// <summary>
/// A state of the FSMSystem: its transitions map each Transition to the StateID it leads to.
/// </summary>
public abstract class FSMState {
    protected Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();
    protected StateID stateID;
    public StateID ID { get { return stateID; } }

    public void AddTransition(Transition trans, StateID id) {
        map[trans] = id;
    }

    /// <summary>
    /// The state that the transition leads to, or NullStateID when this state does not have it.
    /// </summary>
    public StateID GetOutputState(Transition trans) {
        StateID id;
        return map.TryGetValue(trans, out id) ? id : StateID.NullStateID;
    }

    /// <summary>
    /// Runs on entering, after DoBeforeEntering.
    /// </summary>
    public abstract void Init();

    /// <summary>
    /// Decides whether to leave the state.
    /// </summary>
    public abstract void Reason();

    /// <summary>
    /// The state's work for one step.
    /// </summary>
    public abstract void Act();

    public virtual void DoBeforeEntering() { }

    public virtual void DoBeforeLeaving() { }
}
