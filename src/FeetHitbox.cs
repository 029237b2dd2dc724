/*
 * Ends the boss's jump attack when its feet hitbox touches ground or the player. It restores the
 * body collider, clears currentlyJumping, drops a falling ceiling piece at a random x and hides
 * the hitbox.
 */
using UnityEngine;

public class FeetHitbox : MonoBehaviour
{
    public GameObject feetHitbox;
    public Boss bossScript;
    public GameObject fallingCeiling;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log(collision.gameObject.tag);
        if(collision.gameObject.CompareTag("Ground") || collision.gameObject.CompareTag("Player"))
        {
            bossScript.capCollider.enabled = true;
            bossScript.currentlyJumping = false;

            // Integer Random.Range excludes 15, so x runs from -15 to 14.
            int randomX = Random.Range(-15, 15);
            Instantiate(fallingCeiling, new Vector2(randomX, 15), Quaternion.identity);

            feetHitbox.SetActive(false);
        }
    }
}
