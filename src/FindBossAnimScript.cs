/*
 * Turns the sword and dagger hitboxes on and off through BossAnims's arrays, index 0 for sword and
 * 1 for dagger. The Off methods also clear isAttacking and hide the weapon, undoing SwordActive or
 * DaggerActive.
 */
using UnityEngine;

public class FindBossAnimScript : MonoBehaviour
{
    public BossAnims bossAnims;
    
    private void SwordHitboxOn()
    {
        bossAnims.weaponHitbox[0].SetActive(true);
    }

    private void SwordHitboxOff()
    {
        bossAnims.animator[0].SetBool("isAttacking", false);
        bossAnims.weaponHitbox[0].SetActive(false);
        bossAnims.weapons[0].SetActive(false);
    }

    private void DaggerHitboxOn()
    {
        bossAnims.weaponHitbox[1].SetActive(true);
    }

    private void DaggerHitboxOff()
    {
        bossAnims.animator[1].SetBool("isAttacking", false);
        bossAnims.weaponHitbox[1].SetActive(false);
        bossAnims.weapons[1].SetActive(false);
    }
}
