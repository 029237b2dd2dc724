using UnityEngine;

/// <summary>
/// The boss walks in the direction that Boss.ChooseDirection last picked: left, right or standing.
/// </summary>
public class WanderState : IState
{
    Boss boss;

    public WanderState(Boss boss)
    {
        this.boss = boss;
    }

    public void Enter()
    {
        boss.wandering = true;
        boss.chasing = false;
    }

    public void Execute()
    {
        if (boss.choseDirection == false)
        {
            boss.StartCoroutine(boss.ChooseDirection(boss.time));
        }

        Vector2 velocity = boss.rb.velocity;
        velocity.x = boss.ran * boss.speed;
        boss.rb.velocity = velocity;
    }

    public void Exit()
    {
    }
}
