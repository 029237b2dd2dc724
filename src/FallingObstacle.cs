/*
 * A falling ceiling piece. Its box collider turns on one second after spawn, and it destroys
 * thisObject three seconds after touching ground.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallingObstacle : MonoBehaviour
{
    public BoxCollider2D collider1;
    public GameObject thisObject;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(EnableCollision());
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log(collision.gameObject.tag);
        // Each ground contact starts another timer, and the first one to finish destroys the
        // object.
        if(collision.gameObject.CompareTag("Ground"))
        {
            StartCoroutine(Destroy());
        }
    }

    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(3);
        Destroy(thisObject);
    }

    IEnumerator EnableCollision()
    {
        yield return new WaitForSeconds(1);
        collider1.enabled = true;
    }
}
