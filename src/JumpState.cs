/// <summary>
/// Starts the jump attack. Boss moves on to IdleState while currentlyJumping is set.
/// </summary>
public class JumpState : IState
{
    Boss boss;

    public JumpState(Boss boss)
    {
        this.boss = boss;
    }

    public void Enter()
    {
        boss.startJumping = false;
        // Rises for 1 s, then turns the feet hitbox on 0.5 s after gravity is back.
        boss.StartCoroutine(boss.Jump(0.5f, 1f));
    }

    public void Execute()
    {
    }

    public void Exit()
    {
    }
}
