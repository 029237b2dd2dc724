/// <summary>
/// A state run by a StateManager: entered once when it becomes current, executed each step, and
/// exited when another state replaces it.
/// </summary>
public interface IState
{
    void Enter();
    void Execute();
    void Exit();
}
