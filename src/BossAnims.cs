/*
 * Holds the boss's weapon objects and fires them on request. Sword and dagger are enabled with
 * their animators set to attacking, bombs and fire are spawned as new instances at this object,
 * and jump only sets Boss.startJumping. ThrowSpear shows the held spear, then detaches a thrown
 * copy that Update slides along x for five seconds before it is hidden and reattached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossAnims : MonoBehaviour
{
    public GameObject[] weapons;
    public GameObject[] weaponHitbox;
    public Animator[] animator;
    public float spearMoveSpeed;
    public bool[] attackActive;
    public Boss bossScript;

    // Update is called once per frame
    void Update()
    {
        // A null parent marks the thrown spear as in flight; while attached it moves with its
        // parent instead.
        if(weapons[3].transform.parent == null)
        {
            // The sign of the spear's x scale sets its direction: positive moves right, negative
            // left, and exactly 0 not at all.
            if (weapons[3].transform.localScale.x > 0)
            {
                
                Vector3 temp = weapons[3].transform.position;
                temp.x += spearMoveSpeed * Time.deltaTime;
                weapons[3].transform.position = temp;
            }

            else if (weapons[3].transform.localScale.x < 0)
            {

                Vector3 temp = weapons[3].transform.position;
                temp.x -= spearMoveSpeed * Time.deltaTime;
                weapons[3].transform.position = temp;
            }
        }
    }

    public void SwordActive()
    {
        weapons[0].SetActive(true);
        animator[0].SetBool("isAttacking", true);
    }

    public void DaggerActive()
    {
        weapons[1].SetActive(true);
        animator[1].SetBool("isAttacking", true);
    }

    public void SpearActive()
    {
        weapons[2].SetActive(true);
    }

    public void BombActive()
    {
        Instantiate(weapons[4], transform.position, Quaternion.identity);
    }

    public void FireActive()
    {
        Instantiate(weapons[5], transform.position, Quaternion.identity);
    }

    public void JumpActive()
    {
        bossScript.startJumping = true;
    }

    public IEnumerator ThrowSpear()
    {
        attackActive[2] = false;

        weapons[2].SetActive(true);
        yield return new WaitForSeconds(.3f);
        weapons[3].SetActive(true);
        weapons[2].SetActive(false);
        // Detaching keeps the spear's world position and scale, so it starts where the held spear
        // was and faces the same way.
        weapons[3].transform.parent = null;
        
        yield return new WaitForSeconds(5);
        weapons[3].SetActive(false);
        // Reattaching it and moving it back to the held spear's position readies it for the next
        // throw.
        weapons[3].transform.parent = this.transform;
        weapons[3].transform.position = weapons[2].transform.position;
    }
}
