using System.Collections.Generic;

/// <summary>
/// A finite state machine: it holds the states, the current one and the one before the last
/// transition.
/// </summary>
public class FSNSystem
{
    private List<FSMState> states = new List<FSMState>();

    public FSMState CurrentState { get; private set; }

    public StateID PreState { get; private set; }

    public void AddState(FSMState s)
    {
        s.fsm = this;
        states.Add(s);
    }

    /// <summary>
    /// Makes the state with this ID current and enters it.
    /// </summary>
    public void Start(StateID id)
    {
        CurrentState = states.Find(s => s.ID == id);
        CurrentState.DoBeforeEntering();
    }

    /// <summary>
    /// Follows the current state's output for t: leaves the current state, remembers its ID as
    /// PreState and enters the new one.
    /// </summary>
    public void PerformTransition(Transition t)
    {
        StateID id = CurrentState.GetOutputState(t);
        FSMState next = states.Find(s => s.ID == id);
        PreState = CurrentState.ID;
        CurrentState.DoBeforeLeaving();
        CurrentState = next;
        CurrentState.DoBeforeEntering();
    }
}
