using System;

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
