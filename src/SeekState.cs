using UnityEngine;

/// <summary>
/// The bomb drifts along the direction that Bomb.SeekMove rerolls, until its sensor finds the player.
/// </summary>
public class SeekState : IState
{
    Bomb bomb;

    public SeekState(Bomb bomb)
    {
        this.bomb = bomb;
    }

    public void Enter()
    {
    }

    public void Execute()
    {
        bomb.transform.position += bomb.direction * bomb.speed * Time.deltaTime;

        if (bomb.sensorScript.near)
        {
            bomb.stateActive[0] = false;
            bomb.stateActive[1] = true;
        }
    }

    public void Exit()
    {
    }
}
