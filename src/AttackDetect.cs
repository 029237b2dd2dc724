/*
 * Damages the player when this hazard touches them, by trigger or by solid collision, through the
 * shared BossAttackDetect damage routine. After a hit, a one-second coroutine keeps this hazard's
 * own invincible flag set so it cannot hit again until it ends. Fire hazards destroy themselves on
 * a trigger hit.
 */
using UnityEngine;

public class AttackDetect : MonoBehaviour
{
    public Health healthScript;
    public int damage;
    public BossAttackDetect attackDetectScript;
    public bool invincible;
    public bool isFire;
    private void Awake()
    {
        healthScript = FindObjectOfType<Health>();
        attackDetectScript = FindObjectOfType<BossAttackDetect>(true);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log(collision.gameObject.tag);
        if(collision.gameObject.CompareTag("Player") && !invincible)
        {
            // The coroutine is started on Health rather than on this object because a fire hazard
            // destroys itself just below, and Unity stops coroutines owned by a destroyed object.
            healthScript.StartCoroutine(attackDetectScript.IFrames(value => invincible = value, 1));
            // Indexes 1 and 0 select healths[1] and sliders[0], which Health treats as the
            // player's current health and bar.
            attackDetectScript.TakeDamage(1, 0, damage);

            if(isFire)
            {
                Destroy(gameObject);
            }
        }
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log(collision.gameObject.tag);
        if (collision.gameObject.CompareTag("Player") && !invincible)
        {
            healthScript.StartCoroutine(attackDetectScript.IFrames(value => invincible = value, 1));
            attackDetectScript.TakeDamage(1, 0, damage);
        }
    }
}
