/*
 * Destroys the fire object twelve seconds after this component starts, timed by its own coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireDestroy : MonoBehaviour
{
    public GameObject fire;
    private void Start()
    {
        StartCoroutine(DestroyFire());
    }

    public IEnumerator DestroyFire()
    {
        yield return new WaitForSeconds(12);
        Destroy(fire);
    }
}
