/// <summary>
/// Holds one state at a time. ChangeState leaves the current state and enters the new one; Update
/// runs the current state's step and does nothing before the first state.
/// </summary>
public class StateManager
{
    IState currentState;

    public void ChangeState(IState newState)
    {
        if (currentState != null)
        {
            currentState.Exit();
        }

        currentState = newState;
        currentState.Enter();
    }

    public void Update()
    {
        if (currentState != null)
        {
            currentState.Execute();
        }
    }
}
