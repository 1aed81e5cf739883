using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The search grid over the Plane: FlagManager.numeroTiles nodes a side, centred on the Plane's
/// bounds, so each node lies under one cell of the map editor. Applies the editor's changes.
/// </summary>
public class Grid : MonoBehaviour
{
    // Weights of the terrain types 0 rock, 1 water, 2 sand, as UserMapEdit numbers them.
    public int[] pesiTerreno = { 1, 3, 2 };
    public Vector2 gridWorldSize;
    public float nodeDiam;
    Node[,] nodes;
    int tiles;
    Vector3 corner;
    FlagManager flags;

    public int MaxHeapSize
    {
        get { return tiles * tiles; }
    }

    void Awake()
    {
        flags = GetComponent<FlagManager>();
        Bounds bounds = GetComponent<Renderer>().bounds;
        gridWorldSize = new Vector2(bounds.size.x, bounds.size.z);
        tiles = FlagManager.numeroTiles;
        nodeDiam = gridWorldSize.x / tiles;
        corner = bounds.center - new Vector3(gridWorldSize.x / 2f, 0f, gridWorldSize.y / 2f);
        nodes = new Node[tiles, tiles];
        for (int x = 0; x < tiles; x++)
        {
            for (int z = 0; z < tiles; z++)
            {
                Vector3 centre = corner + new Vector3((x + 0.5f) * nodeDiam, 0f, (z + 0.5f) * nodeDiam);
                nodes[x, z] = new Node(true, centre, x, z, pesiTerreno[0]);
            }
        }
    }

    /// <summary>
    /// A cell holds its upper edge, as UserMapEdit counts cells, so a point on an edge gives the
    /// node of the editor's cell there.
    /// </summary>
    public Node NodeFromWorld(Vector3 position)
    {
        int x = Mathf.Clamp(Mathf.CeilToInt((position.x - corner.x) / nodeDiam) - 1, 0, tiles - 1);
        int z = Mathf.Clamp(Mathf.CeilToInt((position.z - corner.z) / nodeDiam) - 1, 0, tiles - 1);
        return nodes[x, z];
    }

    public List<Node> GetNeighbours(Node node)
    {
        List<Node> vicini = new List<Node>();
        for (int dx = -1; dx <= 1; dx++)
        {
            for (int dz = -1; dz <= 1; dz++)
            {
                int x = node.x + dx;
                int z = node.z + dz;
                if ((dx != 0 || dz != 0) && x >= 0 && x < tiles && z >= 0 && z < tiles)
                {
                    vicini.Add(nodes[x, z]);
                }
            }
        }
        return vicini;
    }

    void Update()
    {
        if (flags.cambiato)
        {
            Node node = NodeFromWorld(flags.posizioneCambiata);
            node.walkable = flags.camminabile;
            int tipo = GetComponent<UserMapEdit>().GetTerrainType(flags.posizioneCambiata.x, flags.posizioneCambiata.z);
            // An obstacle, type 3, only blocks the cell.
            if (tipo < 3)
            {
                node.weight = pesiTerreno[tipo];
            }
            flags.cambiato = false;
        }
    }
}
