using UnityEngine;

/// <summary>
/// A trigger area: near is true while a "Player"-tagged collider is inside it.
/// </summary>
public class Sensors : MonoBehaviour
{
    public bool near;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            near = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            near = false;
        }
    }
}
