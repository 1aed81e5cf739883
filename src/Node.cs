using UnityEngine;

/// <summary>
/// One cell of the Grid. The heap takes the lower fCost first, and on a tie the lower hCost.
/// </summary>
public class Node : IHeapItem<Node>
{
    public int x;
    public int z;
    public bool walkable;
    public int weight;
    public Vector3 worldPosition;
    public Node parent;
    public float gCost;
    public float hCost;

    public Node(bool _walkable, Vector3 _worldPosition, int _x, int _z, int _weight)
    {
        walkable = _walkable;
        worldPosition = _worldPosition;
        x = _x;
        z = _z;
        weight = _weight;
    }

    public float fCost
    {
        get { return gCost + hCost; }
    }

    public int HeapIndex { get; set; }

    public int CompareTo(Node other)
    {
        int compare = fCost.CompareTo(other.fCost);
        if (compare == 0)
        {
            compare = hCost.CompareTo(other.hCost);
        }
        return -compare;
    }
}
