using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Teaching mode's tiles: one per node, a little above it, coloured by the node's state in the
/// search (0 current, 1 open, 2 closed, 3 path).
/// </summary>
public class InstantiatorForTiles : MonoBehaviour
{
    public GameObject tile;
    public Color[] colori = { Color.yellow, Color.green, Color.red, Color.blue };
    Dictionary<Node, GameObject> tiles = new Dictionary<Node, GameObject>();

    public void InstantiateNew(int stato, Node node)
    {
        tiles[node] = Instantiate(tile, node.worldPosition + Vector3.up * 0.05f, Quaternion.identity);
        UpdateInstatiation(stato, node);
    }

    /// <summary>
    /// A node whose tile was deleted while its search ran gets a new one.
    /// </summary>
    public void UpdateInstatiation(int stato, Node node)
    {
        if (tiles.ContainsKey(node))
        {
            tiles[node].GetComponent<Renderer>().material.color = colori[stato];
        }
        else
        {
            InstantiateNew(stato, node);
        }
    }

    public void DeleteAll()
    {
        foreach (GameObject t in tiles.Values)
        {
            Destroy(t);
        }
        tiles.Clear();
    }
}
