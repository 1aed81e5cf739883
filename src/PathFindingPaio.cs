/*
 * Runs grid path searches as coroutines and hands each result to the PathRequestManager on the
 * same GameObject. StartFindPath picks A*, greedy best-first or Dijkstra. Each search gets its
 * start and end Nodes from Grid, grows an open Heap and a closed set, and stores costs and parent
 * links on the shared Node objects. When the end node is popped, RetracePath follows the parents
 * back to the start, and SimplifyPath keeps only the turning points and weight changes. In
 * teaching mode each step is drawn through InstantiatorForTiles, and the search pauses teachWait
 * seconds between steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class PathFindingPaio : MonoBehaviour
{

	PathRequestManager requestManager;
	Grid grid;
	InstantiatorForTiles instantiator;
	private bool teachingMode;
	private float teachWait;
	/// <summary>
	/// Reads the flags from the FlagManager on the same GameObject. teachingMode is read only here,
	/// while Update keeps refreshing teachWait.
	/// </summary>
	void Awake()
	{
		teachWait = GetComponent<FlagManager>().teachWait;
		teachingMode = GetComponent<FlagManager>().teachingMode;
		requestManager = GetComponent<PathRequestManager>();
		grid = GetComponent<Grid>();
		instantiator = GetComponent<InstantiatorForTiles>();
	}

	/// <summary>
	/// caso 1 runs A*, 2 greedy best-first and 3 Dijkstra. Any other value starts nothing, so the
	/// request manager gets no FinishedProcessing call for that request.
	/// </summary>
	public void StartFindPath(Vector3 startPos, Vector3 endPos, int caso)
	{
		switch (caso)
		{
			case 1:
				StartCoroutine(Astar(startPos, endPos));
				break;
			case 2:
				StartCoroutine(GreedyBest(startPos, endPos));
				break;
			case 3:
				StartCoroutine(Dijkstra(startPos, endPos));
				break;
		}

	}


	/// <summary>
	/// Step cost over the nodes' x and z fields, scaled so a straight step costs 10 and a diagonal
	/// step 14.14. For dx = 3 and dz = 1, the first branch gives 4.14 * 1 + 10 * 3 = 34.14, which
	/// is one diagonal (14.14) plus two straight steps (20).
	/// </summary>
	float GetDistance(Node A, Node B)
	{
		float dx = Mathf.Abs(A.x - B.x);
		float dy = Mathf.Abs(A.z - B.z);
		if (dx > dy)
		{
			return 4.14f * dy + 10 * dx;
		}
		else
		{
			return 4.14f * dx + 10 * dy;
		}

	}

	/// <summary>
	/// Builds the list end-first by following parent links, so it relies on the search having set a
	/// parent chain that reaches _inizio. The start is added after the loop, so the list always
	/// holds at least one node, which SimplifyPath needs. In teaching mode each path node is also
	/// redrawn with code 3.
	/// </summary>
	WeightPoint RetracePath(Node _inizio, Node _fine)
	{
		List<Node> path = new List<Node>();
		Node currentNode = _fine;
		if (!teachingMode)
		{
			while (currentNode != _inizio)
			{
				path.Add(currentNode);
				currentNode = currentNode.parent;
			}
			path.Add(_inizio);
			return SimplifyPath(path);
		}
		else
		{
			while (currentNode != _inizio)
			{
				path.Add(currentNode);
				instantiator.UpdateInstatiation(3, currentNode);
				currentNode = currentNode.parent;
			}
			path.Add(_inizio);
			instantiator.UpdateInstatiation(3, _inizio);
			return SimplifyPath(path);
		}
		
	}
	/// <summary>
	/// Turns the end-first list into start-first waypoints. A node is kept where the step direction
	/// or the weight changes, and the start is always added. Because directionOld starts at zero,
	/// the end node is always kept. With equal weights, E(2,0,0), M(1,0,0), S(0,0,0) give the
	/// direction (1,0,0) twice, so M is dropped and the reversed result is S, E.
	/// </summary>
	WeightPoint SimplifyPath(List<Node> path)
	{
		WeightPoint waypoints = new WeightPoint(new List<Vector3>(), new List<float>());
		Vector3 directionOld = Vector3.zero;
		if (path.Count != 1)
		{
			for (int i = 1; i < path.Count; i++)
			{
				Vector3 directionNew = new Vector3((path[i - 1].worldPosition.x - path[i].worldPosition.x), (path[i - 1].worldPosition.y - path[i].worldPosition.y), (path[i - 1].worldPosition.z - path[i].worldPosition.z));
				if ((directionNew != directionOld) || (path[i - 1].weight != path[i].weight))
				{
					waypoints.waypoint.Add(path[i - 1].worldPosition);
					waypoints.pesi.Add(path[i - 1].weight);
				}
				directionOld = directionNew;
			}
			// Both lists grow in pairs, so waypoint[i] and pesi[i] always describe the same node.
			waypoints.waypoint.Add(path[path.Count - 1].worldPosition);
			waypoints.pesi.Add(path[path.Count - 1].weight);
			waypoints.waypoint.Reverse();
			waypoints.pesi.Reverse();
			return waypoints;
		}
		else
		{
			waypoints.waypoint.Add(path[0].worldPosition);
			waypoints.pesi.Add(path[0].weight);
			return waypoints;
		}
		

	}
	
	
	/// <summary>
	/// gCost is the weighted cost from the start and hCost is the GetDistance estimate to the end.
	/// If either end is unwalkable or the open set runs empty, this reports empty arrays, false and
	/// 0.
	/// </summary>
	IEnumerator Astar(Vector3 startPos, Vector3 endPos)
	{
		WeightPoint waypoints = new WeightPoint(new List<Vector3>(), new List<float>());
		bool pathSuccess = false;
		Node startNode = grid.NodeFromWorld(startPos);
		Node endNode = grid.NodeFromWorld(endPos);
		float fCostFinal = 0;
		if (startNode.walkable && endNode.walkable)
		{
			Heap <Node> openSet = new Heap<Node>(grid.MaxHeapSize);
			HashSet<Node> closedSet = new HashSet<Node>();
			// The start's cost may be left over from an earlier search, and would add to this one.
			startNode.gCost = 0;
			openSet.Add(startNode);
			if (teachingMode)
			{
				instantiator.InstantiateNew(0, startNode);
				yield return new WaitForSeconds(teachWait);
			}
			while (openSet.Count > 0)
			{
				// A node is closed as soon as it is taken off the Heap, so it is never reopened in
				// this search.
				Node currentNode = openSet.RemoveFirst();
				closedSet.Add(currentNode);
				if (teachingMode)
				{
					instantiator.UpdateInstatiation(0, currentNode);
					yield return new WaitForSeconds(teachWait);
				}
				if (currentNode == endNode)
				{
					fCostFinal = currentNode.fCost;

					pathSuccess = true;

					break;
				}
				foreach (Node vicino in grid.GetNeighbours(currentNode))
				{

					if (!vicino.walkable || closedSet.Contains(vicino))
					{
						continue;
					}
					// Entering a node costs the step distance times that node's weight. From gCost
					// 0, a diagonal step into a weight-2 node costs 14.14 * 2 = 28.28.
					float NewCostToVicino = currentNode.gCost + GetDistance(currentNode, vicino) * vicino.weight;

					// A node that is not yet open is always overwritten, because its gCost and
					// parent may be stale values from an earlier search on the same Grid.
					if (NewCostToVicino < vicino.gCost || !openSet.Contains(vicino))
					{
						vicino.gCost = NewCostToVicino;
						vicino.hCost = GetDistance(vicino, endNode);
						vicino.parent = currentNode;
						

						if (!openSet.Contains(vicino))
						{
							openSet.Add(vicino);
							if (teachingMode)
							{
								instantiator.InstantiateNew(1, vicino);
								yield return new WaitForSeconds(teachWait);
							}
						}
						else
						{
							
							openSet.UpdateItem(vicino);
							if (teachingMode)
							{
								instantiator.UpdateInstatiation(1, vicino);
								yield return new WaitForSeconds(teachWait);
							}
						}
					}

				}
				if (teachingMode)
				{
					instantiator.UpdateInstatiation(2, currentNode);
					yield return new WaitForSeconds(teachWait);
				}

			}
			
		}

		// Waits one frame, so that even outside teaching mode FinishedProcessing runs after
		// StartFindPath has returned, not inside it.
		yield return null;
		if (pathSuccess)
		{
			waypoints = RetracePath(startNode, endNode);
		}

		requestManager.FinishedProcessing(waypoints.waypoint.ToArray(), waypoints.pesi.ToArray(), pathSuccess, fCostFinal);
	}

	/// <summary>
	/// Each reached neighbour gets gCost 0 and hCost set to its GetDistance to the end, so neither
	/// weights nor the distance already walked enter its costs. Results are reported the same way
	/// as in Astar.
	/// </summary>
	IEnumerator GreedyBest(Vector3 startPos, Vector3 endPos)
	{
		WeightPoint waypoints = new WeightPoint(new List<Vector3>(), new List<float>());
		bool pathSuccess = false;
		Node startNode = grid.NodeFromWorld(startPos);
		Node endNode = grid.NodeFromWorld(endPos);
		float fCostFinal = 0;
		if (startNode.walkable && endNode.walkable)
		{
			Heap<Node> openSet = new Heap<Node>(grid.MaxHeapSize);
			HashSet<Node> closedSet = new HashSet<Node>();
			openSet.Add(startNode);
			if (teachingMode)
			{
				instantiator.InstantiateNew(0, startNode);
				yield return new WaitForSeconds(teachWait);
			}
			while (openSet.Count > 0)
			{
				Node currentNode = openSet.RemoveFirst();
				closedSet.Add(currentNode);
				if (teachingMode)
				{
					instantiator.UpdateInstatiation(0, currentNode);
					yield return new WaitForSeconds(teachWait);
				}
				if (currentNode == endNode)
				{
					fCostFinal = currentNode.fCost;

					pathSuccess = true;

					break;
				}
				foreach (Node vicino in grid.GetNeighbours(currentNode))
				{

					if (!vicino.walkable || closedSet.Contains(vicino))
					{
						continue;
					}
					vicino.gCost = 0;
					float NewCostToVicino = GetDistance(vicino, endNode);

					// An open neighbour is updated only if its estimate beats the current node's
					// hCost. An unopened one is always set, since its values may be stale.
					if (NewCostToVicino < currentNode.hCost || !openSet.Contains(vicino))
					{
						vicino.hCost = NewCostToVicino;
						vicino.parent = currentNode;

						if (!openSet.Contains(vicino))
						{
							openSet.Add(vicino);
							if (teachingMode)
							{
								instantiator.InstantiateNew(1, vicino);
								yield return new WaitForSeconds(teachWait);
							}
						}
						else
						{

							openSet.UpdateItem(vicino);
							if (teachingMode)
							{
								instantiator.UpdateInstatiation(1, vicino);
								yield return new WaitForSeconds(teachWait);
							}
						}
					}

				}
				if (teachingMode)
				{
					instantiator.UpdateInstatiation(2, currentNode);
					yield return new WaitForSeconds(teachWait);
				}

			}
		}

		yield return null;
		if (pathSuccess)
		{
			waypoints = RetracePath(startNode, endNode);
		}
		requestManager.FinishedProcessing(waypoints.waypoint.ToArray(), waypoints.pesi.ToArray(), pathSuccess, fCostFinal);
	}

	/// <summary>
	/// Works the same as Astar, except that each reached neighbour gets hCost 0, so only the
	/// weighted cost from the start is stored.
	/// </summary>
	IEnumerator Dijkstra(Vector3 startPos, Vector3 endPos)
	{
		WeightPoint waypoints = new WeightPoint(new List<Vector3>(), new List<float>());
		bool pathSuccess = false;
		Node startNode = grid.NodeFromWorld(startPos);
		Node endNode = grid.NodeFromWorld(endPos);
		float fCostFinal = 0;

		if (startNode.walkable && endNode.walkable)
		{
			Heap<Node> openSet = new Heap<Node>(grid.MaxHeapSize);
			HashSet<Node> closedSet = new HashSet<Node>();
			// The start's cost may be left over from an earlier search, and would add to this one.
			startNode.gCost = 0;
			openSet.Add(startNode);
			if (teachingMode)
			{
				instantiator.InstantiateNew(0, startNode);
				yield return new WaitForSeconds(teachWait);
			}
			while (openSet.Count > 0)
			{
				Node currentNode = openSet.RemoveFirst();
				closedSet.Add(currentNode);
				if (teachingMode)
				{
					instantiator.UpdateInstatiation(0, currentNode);
					yield return new WaitForSeconds(teachWait);
				}
				if (currentNode == endNode)
				{
					fCostFinal = currentNode.fCost;

					pathSuccess = true;

					break;
				}
				foreach (Node vicino in grid.GetNeighbours(currentNode))
				{

					if (!vicino.walkable || closedSet.Contains(vicino))
					{
						continue;
					}
					vicino.hCost = 0;
					float NewCostToVicino = currentNode.gCost + GetDistance(currentNode, vicino) * vicino.weight;

					if (NewCostToVicino < vicino.gCost || !openSet.Contains(vicino))
					{
						vicino.gCost = NewCostToVicino;
						vicino.parent = currentNode;


						if (!openSet.Contains(vicino))
						{
							openSet.Add(vicino);
							if (teachingMode)
							{
								instantiator.InstantiateNew(1, vicino);
								yield return new WaitForSeconds(teachWait);
							}
						}
						else
						{

							openSet.UpdateItem(vicino);
							if (teachingMode)
							{
								instantiator.UpdateInstatiation(1, vicino);
								yield return new WaitForSeconds(teachWait);
							}
						}
					}

				}
				if (teachingMode)
				{
					instantiator.UpdateInstatiation(2, currentNode);
					yield return new WaitForSeconds(teachWait);
				}

			}
		}
		

		yield return null;
		if (pathSuccess)
		{
			waypoints = RetracePath(startNode, endNode);
		}
		requestManager.FinishedProcessing(waypoints.waypoint.ToArray(), waypoints.pesi.ToArray(), pathSuccess, fCostFinal);
	}

	/// <summary>
	/// waypoint holds world positions, and pesi holds the weight of the node at the same index.
	/// </summary>
	struct WeightPoint
	{
		public List<Vector3> waypoint;
		public List<float> pesi;

		public WeightPoint(List<Vector3> _waypoint, List<float> _pesi)
		{
			waypoint = _waypoint;
			pesi = _pesi;
		}
	}

	/// <summary>
	/// Lets the pause length change while a search is running. Each new WaitForSeconds takes the
	/// value current at that moment.
	/// </summary>
	void Update()
	{
		if (teachingMode)
		{
			teachWait = GetComponent<FlagManager>().teachWait;
		}
	}
}
