using UnityEngine;

/// <summary>
/// The bomb follows the bomb grid's path to the player and starts exploding once at most one node
/// is left. The explosion clip's events then call Bomb.HitboxActive and Bomb.Explode.
/// </summary>
public class FoundState : IState
{
    Bomb bomb;

    public FoundState(Bomb bomb)
    {
        this.bomb = bomb;
    }

    public void Enter()
    {
    }

    public void Execute()
    {
        // The player left the sensor before the explosion started: back to seeking.
        if (!bomb.sensorScript.near && !bomb.exploding)
        {
            bomb.stateActive[0] = true;
            bomb.stateActive[1] = false;
            return;
        }

        if (bomb.gridScript.path == null)
        {
            return;
        }

        if (bomb.gridScript.path.Count > 0)
        {
            Vector3 direction = (bomb.gridScript.path[0].worldPosition - bomb.transform.position).normalized;
            bomb.transform.position += direction * bomb.speed * Time.deltaTime;
        }

        if (bomb.gridScript.path.Count <= 1 && !bomb.exploding)
        {
            bomb.exploding = true;
            bomb.attacking = true;
            bomb.animator.SetBool("isExploding", true);
        }
    }

    public void Exit()
    {
    }
}
