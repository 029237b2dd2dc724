/*
 * Moves the player from Input System callbacks. The On methods store the latest axis and button
 * states, and FixedUpdate turns them into velocity, jump, dash and attack. Grounding comes from a
 * downward raycast against the Ground or Unwalkable layers. Update only mirrors walking and
 * grounding into animator bools, and AttackAnims.EndAttack clears the attacking flag set here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    private float movementInput;
    private bool rollInput;
    private bool attackInput;
    private bool jumpInput;
    public float speed;
    public float jumpForce;
    public Vector3 player;
    public Rigidbody2D rb;
    public bool isGrounded;
    public float downUnits;
    public bool canDash;
    public bool isDashing;
    public float dashingPower;
    public float dashingTime;
    public float dashingCooldown;
    public Transform playerSprite;
    public float dashForce;
    public bool attacking;
    public bool invincible;

    public float dashTimer;
    public float dashTime;
    public GameObject attackHitbox;

    public Animator animator;

    // Update is called once per frame
    void Update()
    {
        if(movementInput == 0)
        {
            animator.SetBool("isWalking", false);
        }

        else
        {
            animator.SetBool("isWalking", true);
        }

        if(isGrounded == false)
        {
            animator.SetBool("isJumping", true);
        }

        else if(isGrounded == true)
        {
            animator.SetBool("isJumping", false);
        }
    }
    /// <summary>
    /// Multiplies horizontal speed by 5 and sets invincible for 0.1 seconds, then starts the
    /// cooldown by setting dashTimer to dashTime.
    /// </summary>
    IEnumerator Dash()
    {
        dashForce = 5;
        invincible = true;
        isDashing = true;

        yield return new WaitForSeconds(.1f);
        dashForce = 1;
        invincible = false;
        isDashing = false;
        dashTimer = dashTime;
    }

    private void FixedUpdate()
    {
        LayerMask groundMask = LayerMask.GetMask("Ground");
        LayerMask unwalkableMask = LayerMask.GetMask("Unwalkable");
        if (Physics2D.Raycast(transform.position, -transform.up, downUnits, groundMask))
        {
            isGrounded = true;
        }

        else if (Physics2D.Raycast(transform.position, -transform.up, downUnits, unwalkableMask))
        {
            isGrounded = true;
        }

        else
        {
            isGrounded = false;
        }

        // An attack starts only from a non-attacking state, so holding the button during an attack
        // changes nothing.
        if (attackInput == true && attacking == false)
        {
            attacking = true;
        }

        if (attacking == true)
        {
            attackHitbox.SetActive(true);
        }

        else
        {
            attackHitbox.SetActive(false);
        }

        // Starting from the current velocity keeps vertical speed from gravity or a jump; only x
        // is replaced.
        player = rb.velocity;
        // Time.deltaTime inside FixedUpdate is the fixed step. Example: input 1, speed 300,
        // dashForce 5 and a 0.02 s step give x = 30.
        player.x = movementInput * speed * dashForce * Time.deltaTime;

        // dashTimer counts down each step, and a dash is allowed at 0 or below. With dashTime 1, a
        // new dash is possible about one second after the last one ends.
        if (dashTimer <= 0)
        {
            canDash = true;
        }

        else if (dashTimer >= 0)
        {
            canDash = false;
        }

        dashTimer -= Time.deltaTime;

        if (rollInput == true && canDash == true && isDashing == false)
        {
            StartCoroutine(Dash());
        }

        // jumpInput stays latched until a grounded step consumes it, because OnJump only ORs
        // presses in. A press in the air therefore fires on landing.
        if(jumpInput == true)
        {
            if(isGrounded == true)
            {
                player.y = jumpForce;
                rb.velocity = player;
                jumpInput = false;
                isGrounded = false;
            }
        }

        // A zero result leaves the Rigidbody's velocity untouched instead of writing zero.
        if (player != Vector3.zero)
        {
            rb.velocity = player;
        }

        // Zero input keeps the last facing.
        if (movementInput > 0)
        {
            playerSprite.localScale = new Vector3(1f, 1f, 1f);

            
        }
        else if (movementInput < 0)
        {
            playerSprite.localScale = new Vector3(-1f, 1f, 1f);

            
        }
    }

    public void OnMove(InputAction.CallbackContext ctx)
    {
        // The bound action must produce a float; ReadValue<float> throws on another value type.
        movementInput = ctx.ReadValue<float>();
    }

    public void OnRoll(InputAction.CallbackContext ctx)
    {
        // The callback also runs for the started and canceled phases, where performed is false, so
        // the flag clears on release.
        rollInput = ctx.performed;
    }

    public void OnAttack(InputAction.CallbackContext ctx)
    {
        attackInput = ctx.performed;
    }

    public void OnJump(InputAction.CallbackContext ctx)
    {
        jumpInput = jumpInput || ctx.performed;
    }
}
