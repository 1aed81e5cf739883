/*
 * Runs path searches one at a time through a static entry point. RequestPath queues the request on
 * the object that last ran Awake and starts it if nothing is running. FinishedProcessing passes
 * the result to that request's callback and then starts the next request in the queue. The
 * processing flag is what keeps a second search from starting early.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queues path requests and hands them one at a time to PathFindingPaio, which answers through
/// FinishedProcessing.
/// </summary>
public class PathRequestManager : MonoBehaviour
{
    static PathRequestManager instance;
    Queue<PathRequest> requests = new Queue<PathRequest>();
    PathRequest currentRequest;
    bool processing;
    PathFindingPaio pathFinding;

    void Awake()
    {
        // The static RequestPath goes through this field, so this object's Awake must have run
        // before any request is made.
        instance = this;
        pathFinding = GetComponent<PathFindingPaio>();
    }

    public static void RequestPath(Vector3 pathStart, Vector3 pathEnd, Action<Vector3[], float[], bool, float> callback, int algorithm)
    {
        instance.requests.Enqueue(new PathRequest(pathStart, pathEnd, callback, algorithm));
        instance.TryProcessNext();
    }

    void TryProcessNext()
    {
        if (!processing && requests.Count > 0)
        {
            currentRequest = requests.Dequeue();
            processing = true;
            pathFinding.StartFindPath(currentRequest.pathStart, currentRequest.pathEnd, currentRequest.algorithm);
        }
    }

    public void FinishedProcessing(Vector3[] path, float[] pesi, bool success, float cost)
    {
        // The flag is cleared before the callback, so a request made inside the callback starts at
        // once, and the TryProcessNext that follows then finds a search already running.
        processing = false;
        currentRequest.callback(path, pesi, success, cost);
        TryProcessNext();
    }

    struct PathRequest
    {
        public Vector3 pathStart;
        public Vector3 pathEnd;
        public Action<Vector3[], float[], bool, float> callback;
        public int algorithm;

        public PathRequest(Vector3 _start, Vector3 _end, Action<Vector3[], float[], bool, float> _callback, int _algorithm)
        {
            pathStart = _start;
            pathEnd = _end;
            callback = _callback;
            algorithm = _algorithm;
        }
    }
}
