/*
 * Drives a bomb enemy through a StateManager. It starts in SeekState, and every frame, after
 * updating the current state, it switches to SeekState or FoundState according to the stateActive
 * flags. SeekMove rerolls a random direction every second by restarting itself, and Explode and
 * HitboxActive remove the bomb or enable its hitbox.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour
{
    
    StateManager sm = new StateManager();
    public Sensors sensorScript;
    public Grid gridScript;
    public Animator animator;
    public float speed;
    public Vector3 bombPos;
    public bool attacking;
    public Vector3 direction;
    public GameObject hitbox;
    public bool exploding;
    bool state_change;
    public bool[] stateActive;
    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find matches the exact name of an active object and returns null if there is
        // none, in which case GetComponent throws.
        gridScript = GameObject.Find("A* (Bomb)").GetComponent<Grid>();


        sm.ChangeState(new SeekState(this));
        StartCoroutine(SeekMove());
        
    }

    // Update is called once per frame
    void Update()
    {
        sm.Update();

        if (stateActive[0] == true)
        {
            sm.ChangeState(new SeekState(this));
            state_change = !state_change;
        }

        // This check runs after the seek check, so when both flags are set FoundState is the state
        // left in place.
        if (stateActive[1] == true)
        {
            sm.ChangeState(new FoundState(this));
            state_change = !state_change;
        }
    }

    public IEnumerator SeekMove()
    {
        // Each component is drawn from -1 to 1 and not normalised, so the direction's length
        // ranges from 0 to about 1.41.
        direction.x = Random.Range(-1.0f, 1.0f);
        direction.y= Random.Range(-1.0f, 1.0f);

        yield return new WaitForSeconds(1);
        StartCoroutine(SeekMove());
    }

    public void Explode()
    {
        Destroy(gameObject);
    }

    public void HitboxActive()
    {
        hitbox.SetActive(true);
    }
}
