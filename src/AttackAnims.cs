/*
 * Mirrors Player.attacking onto the animator's isAttacking bool and the hitbox each frame.
 * EndAttack turns both off and clears the flag, which is what lets Update's else branch keep the
 * animation off afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackAnims : MonoBehaviour
{
    public Animator animator;
    public Player player;
    public GameObject hitbox;

    // Update is called once per frame
    void Update()
    {
        // Only this branch touches the hitbox, and only to enable it; EndAttack is what disables
        // it.
        if (player.attacking == true)
        {
            hitbox.SetActive(true);
            animator.SetBool("isAttacking", true);
        }

        else
        {
            animator.SetBool("isAttacking", false);
        }
    }

    void StartAttack()
    {
        hitbox.SetActive(true);
    }

    void EndAttack()
    {
        animator.SetBool("isAttacking", false);

        hitbox.SetActive(false);
        player.attacking = false;
    }

    public IEnumerator Attack()
    {
        player.attacking = true;
        yield return new WaitForSeconds(0.01f);
        animator.SetBool("isAttacking", true);
    }


}
