/*
 * Moves an agent along a path from PathRequestManager toward the first object tagged Target.
 * Settings come from the FlagManager on the object named Plane. Its start flag triggers a path
 * request and is then cleared. OnPathFound starts the FollowPath coroutine, which sets
 * unitArrivato and the static time and cost when the last waypoint is reached. If no path is
 * found, unitArrivato is set at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Unit : MonoBehaviour
{
    Transform target;

    public float standardspeed = 20;
    float speed;
    public int algorithm = 1;

    Vector3[] path;
    float[] pesi;
    private int targetIndex;

    private float tempoStart;
    private float tempoTot;
    public float costoToT = 0;

    GameObject piano;
    void Awake()
    {
        piano = GameObject.Find("Plane");
    }

    void Start()
    {
        // Marks the run as not finished and copies the speed and algorithm from FlagManager before
        // any path request.
        piano.GetComponent<FlagManager>().unitArrivato = false;
        standardspeed = piano.GetComponent<FlagManager>().standarspeed;
        algorithm = piano.GetComponent<FlagManager>().algorithm;
        if (GameObject.FindGameObjectsWithTag("Target").Length != 0
            && piano.GetComponent<FlagManager>().start == true //senza quesa flag il path viene ricalcolato ogni secondo
            )
        {
            target = GameObject.FindGameObjectsWithTag("Target")[0].transform;
            // Passes the FlagManager algorithm id through to the path request; the flag is cleared so
            // that Update does not request the same path again.
            PathRequestManager.RequestPath(transform.position, target.position, OnPathFound, algorithm);
            piano.GetComponent<FlagManager>().start = false;
        }
    }

    void Update()
    {
        // Read again on each frame, so a request made here uses the algorithm currently set.
        algorithm = piano.GetComponent<FlagManager>().algorithm;
        //----------------------------reset path--------------------
        //path manager ritorna il cammino trovato
        if (piano.GetComponent<FlagManager>().start)
        {
            if (GameObject.FindGameObjectsWithTag("Target").Length != 0)
            {
                target = GameObject.FindGameObjectsWithTag("Target")[0].transform;
                // Reset before a new request, so FollowPath counts waypoints from the first one.
                targetIndex = 0;
                PathRequestManager.RequestPath(transform.position, target.position, OnPathFound, algorithm);
            }
            piano.GetComponent<FlagManager>().start = false;
        }
    }

    public void OnPathFound(Vector3[] newPath, float[] newPesi, bool pathSuccessful, float _costoTot)
    {
        if (pathSuccessful)
        {
            path = newPath;
            pesi = newPesi;
            costoToT = _costoTot;
            // StopCoroutine by name stops only coroutines started by name, so both calls use the
            // string. A new path replaces any walk in progress.
            StopCoroutine("FollowPath");
            StartCoroutine("FollowPath");
        }
        else
        {
            // With no path, the run is marked finished so that another can be started.
            piano.GetComponent<FlagManager>().unitArrivato = true;
        }

    }

    IEnumerator FollowPath()
    {
        Vector3 currentwaypoint = path[0];  
        tempoStart = Time.time;

        while (true)
        {
            // The exact comparison works because MoveTowards lands on the waypoint once it is
            // within one step.
            if (transform.position == currentwaypoint)
            {
                targetIndex++;
                if (targetIndex > path.Length - 1)
                {
                    tempoTot = Time.time - tempoStart;
                    piano.GetComponent<FlagManager>().unitArrivato = true;
                    FlagManager.unitTempo = tempoTot;
                    FlagManager.unitCost = costoToT;
                    yield break;
                }
                currentwaypoint = path[targetIndex];
            }
            
            // Each waypoint's weight divides the speed: standardspeed 20 with weight 4 gives 5
            // units per second. pesi therefore needs an entry for every waypoint index reached.
            speed = standardspeed / pesi[targetIndex];
            transform.position = Vector3.MoveTowards(transform.position, currentwaypoint, speed * Time.deltaTime);
            
            yield return null;
        }
    }
}
