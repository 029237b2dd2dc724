/*
 * Lowers a health slot and refreshes its slider, both when something tagged Boss collides with
 * this object and when hazards call TakeDamage. IFrames sets a caller-owned invincible flag
 * through a callback for a set time, so each hazard keeps its own cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class BossAttackDetect : MonoBehaviour
{
    public Health healthScript;
    public bool invincible;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log(collision.gameObject.tag);
        if (collision.gameObject.CompareTag("Boss") && !invincible)
        {
            healthScript.StartCoroutine(IFrames(value => invincible = value, 1.5f));

            // Indexes 3 and 1 select the boss's health and bar in Health, whose Update declares a
            // win once healths[3] reaches 0 or below.
            TakeDamage(3, 1, 3);

            
        }
    }

    public void TakeDamage(int healthIndex, int sliderIndex, int damageValue)
    {
        // Health is not clamped and can go negative, which Health's checks treat the same as zero.
        healthScript.healths[healthIndex] -= damageValue;
        healthScript.SetHealth(healthScript.healths[healthIndex], healthScript.sliders[sliderIndex]);
    }

    // Callers run it on Health, which stays active while the hitboxes are turned off.
    public IEnumerator IFrames(System.Action<bool> setInvincible, float time)
    {
        // A callback is used because an iterator method cannot take a ref parameter, so the lambda
        // writes the caller's own field.
        setInvincible(true);

        yield return new WaitForSeconds(time);
        setInvincible(false);
    }
}
