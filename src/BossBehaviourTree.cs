/*
 * Builds a behaviour tree that is ticked every frame. While the boss is chasing, it waits five
 * seconds and then runs a selector over sword, dagger and a grounded-only jump. While the boss is
 * wandering, it waits five seconds and then runs a selector over spear throw, bomb and fire. The
 * conditions read Boss's chasing, wandering and isGrounded flags.
 */
using UnityEngine;


public class BossBehaviourTree : MonoBehaviour
{
    public Boss bossScript;
    private BTAI.Root ai;
    public bool chaseState;

    // Start is called before the first frame update
    void Start()
    {
        ai = BTAI.BT.Root();

        // The lambdas read the Boss flags at each tick, so a change in Boss's state takes effect
        // on the next evaluation.
        ai.OpenBranch(

            BTAI.BT.If(() => isChasing()).OpenBranch(
                BTAI.BT.Wait(5),
                BTAI.BT.Selector(true).OpenBranch(
                BTAI.BT.Call(() => bossScript.baScript.SwordActive()),
                BTAI.BT.Call(() => bossScript.baScript.DaggerActive()),
                BTAI.BT.If(() => isGrounded()).OpenBranch(
                                    BTAI.BT.Call(() => bossScript.baScript.JumpActive())
                                    )
                )
                
                ),


            BTAI.BT.If(() => isWandering()).OpenBranch(
                BTAI.BT.Wait(5),
                BTAI.BT.Selector(true).OpenBranch(
                BTAI.BT.Call(() => StartCoroutine(bossScript.baScript.ThrowSpear())),
                BTAI.BT.Call(() => bossScript.baScript.BombActive()),
                BTAI.BT.Call(() => bossScript.baScript.FireActive())
                )
                )


        );
        
    }

    private bool isChasing()
    {
        if (bossScript.chasing)
        {
            return true;
        }

        else return false;
    }

    private bool isWandering()
    {
        if (bossScript.wandering)
        {
            return true;
        }

        else return false;
    }

    private bool isGrounded()
    {
        if (bossScript.isGrounded)
        {
            return true;
        }

        else return false;
    }


    // Update is called once per frame
    void Update()
    {
        // Each tick advances the tree one step, so the Wait nodes span many frames without
        // blocking Update.
        ai.Tick();
    }
}
