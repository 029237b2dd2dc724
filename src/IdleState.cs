using UnityEngine;

/// <summary>
/// The boss stands while a jump is under way. It neither chases nor wanders, so no attack is picked.
/// </summary>
public class IdleState : IState
{
    Boss boss;

    public IdleState(Boss boss)
    {
        this.boss = boss;
    }

    public void Enter()
    {
        boss.chasing = false;
        boss.wandering = false;
    }

    public void Execute()
    {
        Vector2 velocity = boss.rb.velocity;
        velocity.x = 0;
        boss.rb.velocity = velocity;
    }

    public void Exit()
    {
    }
}
