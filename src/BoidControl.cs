/*
 * Moves agent1 straight toward a randomly chosen object tagged Goal at speed units per second.
 * Once it is within distance, it picks another random goal, which may be the same one.
 */
using System;
using UnityEngine;

public class BoidControl : MonoBehaviour
{
    private GameObject[] goalLocations;
    private GameObject goal;
    public GameObject agent1;
    private Animator anim;
    private int goalNum;
    public float speed;
    public float distance;

    // Start is called before the first frame update
    void Start()
    {
        goalLocations = GameObject.FindGameObjectsWithTag("Goal");
        // Integer Random.Range excludes its maximum, so with 3 goals the index is 0, 1 or 2.
        goalNum = UnityEngine.Random.Range(0, goalLocations.Length);
        goal = goalLocations[goalNum];
    }

    // Update is called once per frame
    void Update()
    {
        // In the frame the agent comes within range it only switches goal and does not move.
        if (Vector3.Distance(agent1.transform.position, goal.transform.position) > distance)
        {
            Vector3 direction = (goal.transform.position - agent1.transform.position).normalized;
            agent1.transform.position += direction * speed * Time.deltaTime;
        }

        else
        {
            goalNum = UnityEngine.Random.Range(0, goalLocations.Length);
            goal = goalLocations[goalNum];
        }
    }
}
