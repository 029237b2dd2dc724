/*
 * Controls the boss each physics step. A downward raycast sets isGrounded and the jump animation,
 * then the current state is updated, and once Grid has built a path the boss picks Jump, Idle,
 * Chase or Wander state from its jump flags and the sensor's near flag. Short paths whose next
 * node rises add an upward push. Update turns the boss toward the player and sends the wander
 * direction back inward at the arena edges.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss : MonoBehaviour
{
    public StateManager sm = new StateManager();
    public Transform boss;
    public Vector3 bossPos;
    public Rigidbody2D rb;
    public Transform player;
    public Grid gridScript;
    public float speed;
    public float jumpForce;
    public bool isGrounded;
    public float downUnits;
    public Animator animator;
    public bool bossFacingLeft;
    public BossAnims baScript;
    public bool[] attacksUsable;

    public bool attackReady;
    public bool choseDirection;
    public float timer;
    public float time;
    public int ran;

    public bool state_change;
    public bool chasing;
    public bool wandering;
    public Sensors sensorScript;
    public CapsuleCollider2D capCollider;
    public bool jumping;
    public bool startJumping;
    public bool currentlyJumping;

    public GameObject feetHitbox;

    public float jumpStateForce;

    private void Update()
    {
        // When boss and player share an x position neither test holds, so the scale and
        // bossFacingLeft keep their last values.
        if (IsFacingLeft())
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);

            bossFacingLeft = true;
        }
        else if (IsFacingRight())
        {
            transform.localScale = new Vector3(1f, 1f, 1f);

            bossFacingLeft = false;
        }

        // Beyond x = ±18 a wander direction that points further out is negated to turn the boss
        // back. ran is -1, 0 or 1.
        if(transform.position.x >= 18 && ran > 0 || transform.position.x <= -18 && ran < 0)
        {
            ran = ran * -1;
        }
    }
    public bool IsFacingLeft()
    {
        return boss.position.x > player.position.x;
    }

    public bool IsFacingRight()
    {
        return boss.position.x < player.position.x;
    }

    private void FixedUpdate()
    {
        // A hit on either layer within downUnits below the pivot counts as standing.
        LayerMask groundMask = LayerMask.GetMask("Ground");
        LayerMask unwalkableMask = LayerMask.GetMask("Unwalkable");
        
        if (Physics2D.Raycast(transform.position, -transform.up, downUnits, groundMask))
        {
            animator.SetBool("isJumping", false);
            isGrounded = true;
        }

        else if (Physics2D.Raycast(transform.position, -transform.up, downUnits, unwalkableMask))
        {
            animator.SetBool("isJumping", false);
            isGrounded = true;
        }

        else
        {
            animator.SetBool("isJumping", true);
            isGrounded = false;
        }

        sm.Update();

        if (gridScript.path != null)
        {
            // Grid's path runs from the node after the seeker's node up to the target's node. A
            // count of 1 or less therefore means the target node is adjacent or the same.
            if (gridScript.path.Count > 1)
            {
                animator.SetBool("isWalking", true);
            }

            else if (gridScript.path.Count <= 1)
            {
                animator.SetBool("isWalking", false);
            }

            if (gridScript.pathCreated)
            {
                // Exactly one branch runs whenever pathCreated is set, in priority order: a
                // requested jump, then an ongoing one, then chase or wander by sensor. Each step
                // builds a new state object and flips state_change.
                if (startJumping == true)
                {
                    sm.ChangeState(new JumpState(this));
                    state_change = !state_change;
                }

                else if (currentlyJumping == true)
                {
                    sm.ChangeState(new IdleState(this));
                    state_change = !state_change;
                }

                else if (sensorScript.near == true)
                {
                    sm.ChangeState(new ChaseState(this));
                    state_change = !state_change;
                }

                else if (sensorScript.near == false)
                {
                    sm.ChangeState(new WanderState(this));
                    state_change = !state_change;
                }

                // Example: path[0] at y 1 and path[1] at y 1.5 with the boss grounded adds
                // jumpForce upward. The raycast at the start of the next step can set isGrounded
                // again, so the push repeats while the ray still hits.
                if (gridScript.path.Count >= 2 && gridScript.path.Count < 7)
                {
                    if (gridScript.path[1].worldPosition.y > gridScript.path[0].worldPosition.y && isGrounded == true)
                    {
                        rb.AddForce(transform.up * jumpForce);
                        isGrounded = false;
                    }
                }
            }
        }
    }
    /// <summary>
    /// choseDirection stays true while the wait runs, and ran is replaced only after the wait ends.
    /// </summary>
    public IEnumerator ChooseDirection(float time)
    {
        choseDirection = true;
        yield return new WaitForSeconds(time);
        ran = Random.Range(-1, 2);
        choseDirection = false;
    }

    /// <summary>
    /// Lifts the boss with gravity and its capsule switched off, snaps its x to the player's after
    /// time2, and lets it fall. After a further time the feet hitbox turns on, and FeetHitbox ends
    /// the jump on landing by re-enabling the capsule and clearing currentlyJumping.
    /// </summary>
    public IEnumerator Jump(float time, float time2)
    {
        currentlyJumping = true;
        capCollider.enabled = false;

        rb.gravityScale = 0;
        rb.AddForce(transform.up * jumpStateForce);

        yield return new WaitForSeconds(time2);

        bossPos = transform.position;
        bossPos.x = player.position.x;
        transform.position = bossPos;

        rb.gravityScale = 1;

        yield return new WaitForSeconds(time);
        feetHitbox.SetActive(true);
    }
}
