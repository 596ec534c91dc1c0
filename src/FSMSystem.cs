using System.Collections.Generic;

/// <summary>
/// Holds the states and performs the transitions between them. The first state added is the
/// current one and is entered at once.
/// </summary>
public class FSMSystem {
    private List<FSMState> states = new List<FSMState>();

    public StateID CurrentStateID { get; private set; }
    public FSMState CurrentState { get; private set; }

    public void AddState(FSMState s) {
        states.Add(s);
        if (states.Count == 1) {
            Enter(s);
        }
    }

    /// <summary>
    /// A transition that the current state does not have changes nothing.
    /// </summary>
    public void PerformTransition(Transition trans) {
        StateID id = CurrentState.GetOutputState(trans);
        if (id == StateID.NullStateID) {
            return;
        }
        CurrentState.DoBeforeLeaving();
        Enter(states.Find(s => s.ID == id));
    }

    void Enter(FSMState s) {
        CurrentState = s;
        CurrentStateID = s.ID;
        // The states' Init reads what their DoBeforeEntering looks up.
        s.DoBeforeEntering();
        s.Init();
    }
}
