using UnityEngine;

/// <summary>
/// The boss walks horizontally toward the next node of its path. Vertical movement is left to
/// physics and to the hop in Boss.
/// </summary>
public class ChaseState : IState
{
    Boss boss;

    public ChaseState(Boss boss)
    {
        this.boss = boss;
    }

    public void Enter()
    {
        boss.chasing = true;
        boss.wandering = false;
    }

    public void Execute()
    {
        Vector2 velocity = boss.rb.velocity;
        velocity.x = 0;

        // Count 1 means only the target remains, so the boss stops beside the player.
        if (boss.gridScript.path.Count > 1)
        {
            float distanceX = boss.gridScript.path[0].worldPosition.x - boss.transform.position.x;

            if (Mathf.Abs(distanceX) > 0.1f)
            {
                velocity.x = distanceX > 0 ? boss.speed : -boss.speed;
            }
        }

        boss.rb.velocity = velocity;
    }

    public void Exit()
    {
    }
}
