/*
 * Lets the user edit the map drawn on the ground object. Buttons pick a brush. A held left click
 * paints terrain, places rocks or removes them, and a single click places the start or goal
 * marker. Cell types live in typeMap and in a texture redrawn through MapDisplay. Each paint or
 * rock change writes camminabile, posizioneCambiata and cambiato on the FlagManager for other code
 * to read. StartGame spawns the agent at the start marker and sets FlagManager.start, which Unit
 * picks up to request a path. GetTerrainType reads typeMap by world position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UserMapEdit : MonoBehaviour
{
    GameObject ground;
    public Camera cam;
    FlagManager flags;
    /// <summary>
    /// Cells per side, taken from FlagManager.numeroTiles. The map is square.
    /// </summary>
    int mapDimensions;
    public int textureResolution;
    public Texture2D[] importedTextures;

    Button rocksButton;
    Button sandButton;
    Button waterButton;
    Button obstacleButton;
    Button agentButton;
    Button destButton;
    Button startButton;
    Button removeRockButton;

    public GameObject brushesCanvas;
    public GameObject rock;
    public GameObject agent;
    public GameObject init;
    public GameObject dest;

    GameObject start;
    GameObject player;
    GameObject goal;

    /// <summary>
    /// groundDims is the ground's world width, and groundDelta is the width of one cell.
    /// </summary>
    float groundDims;
    float groundDelta;
    Vector3 mousePosition;
    float xMouse;
    float zMouse;
    Texture2D texture;
    int[,] typeMap;
    //0 roccia, 1 acqua, 2 sabbia, 3 ostacolo, 4 agente/destinazione, 5 rimozione ostacolo
    int type;
    //0 agente, 1 destinazione
    int agents;
    /// <summary>
    /// Cells of the start and goal markers. The value {-1, -1} matches no cell, so rocks can go
    /// anywhere before a marker is placed.
    /// </summary>
    int[] playerPos;
    int[] destPos;
    bool agentPlaced;
    bool destPlaced;
    MapDisplay display;
    /// <summary>
    /// Holds the agent spawned by StartGame so that the next run can destroy it.
    /// </summary>
    List<GameObject> agentsList = new List<GameObject>();

    void Awake()
    {
        ground = gameObject;
        flags = ground.GetComponent<FlagManager>();
        display = FindObjectOfType<MapDisplay>();
        // Starts as finished so that the first StartGame is allowed.
        flags.unitArrivato = true;
        playerPos = new int[] { -1, -1 };
        destPos = new int[] { -1, -1 };
        mapDimensions = FlagManager.numeroTiles;

        // The width comes from the renderer bounds: 100 units and 10 cells give a groundDelta of
        // 10.
        groundDims = ground.GetComponent<Renderer>().bounds.size.x;
        groundDelta = groundDims / mapDimensions;

        // Rocks are one cell wide. The markers and the agent are half a cell along every axis.
        rock.transform.localScale = new Vector3(groundDelta, 1f, groundDelta);
        init.transform.localScale = new Vector3(groundDelta / 2f, groundDelta / 2f, groundDelta / 2f);
        agent.transform.localScale = new Vector3(groundDelta / 2f, groundDelta / 2f, groundDelta / 2f);
        dest.transform.localScale = new Vector3(groundDelta / 2f, groundDelta / 2f, groundDelta / 2f);

        typeMap = new int[mapDimensions, mapDimensions];
        for (int row = 0; row < mapDimensions; row++)
        {
            for (int col = 0; col < mapDimensions; col++)
            {
                typeMap[row, col] = 0;
            }
        }

        texture = TextureGenerator.TextureFromTypeMap(typeMap, importedTextures, textureResolution);
        display.DrawTexture(texture);

        // Buttons are matched by GameObject name among the canvas children. A name that is not
        // found leaves its field null, and the AddListener calls below then throw.
        Button[] buttons = brushesCanvas.GetComponentsInChildren<Button>();
        for (int i = 0; i < buttons.Length; i++)
        {
            switch (buttons[i].name)
            {
                case "RocksButton":
                    rocksButton = buttons[i];
                    break;
                case "WaterButton":
                    waterButton = buttons[i];
                    break;
                case "SandButton":
                    sandButton = buttons[i];
                    break;
                case "ObstacleButton":
                    obstacleButton = buttons[i];
                    break;
                case "AgentButton":
                    agentButton = buttons[i];
                    break;
                case "DestButton":
                    destButton = buttons[i];
                    break;
                case "Start":
                    startButton = buttons[i];
                    break;
                case "removeRockButton":
                    removeRockButton = buttons[i];
                    break;
            }
        }

        rocksButton.onClick.AddListener(RockSelected);
        waterButton.onClick.AddListener(WaterSelected);
        sandButton.onClick.AddListener(SandSelected);
        obstacleButton.onClick.AddListener(ObstacleSelected);
        agentButton.onClick.AddListener(AddAgent);
        destButton.onClick.AddListener(AddDest);
        startButton.onClick.AddListener(StartGame);
        removeRockButton.onClick.AddListener(RemoveRock);
    }

    /// <summary>
    /// Each brush setter only sets type, which decides what clicks do in Update.
    /// </summary>
    void RockSelected()
    {
        type = 0;
    }

    void WaterSelected()
    {
        type = 1;
    }

    void SandSelected()
    {
        type = 2;
    }

    void ObstacleSelected()
    {
        type = 3;
    }

    /// <summary>
    /// Both marker buttons use type 4. The agents field says which marker the next click places.
    /// </summary>
    void AddAgent()
    {
        type = 4;
        agents = 0;
    }

    void AddDest()
    {
        type = 4;
        agents = 1;
    }

    void StartGame()
    {
        // A run starts only when the previous agent has finished and both start and goal exist.
        if (flags.unitArrivato && destPlaced && agentPlaced)
        {
            // Calls DeleteAll on InstantiatorForTiles and destroys the previous agent before
            // spawning a new one at the start marker.
            GetComponent<InstantiatorForTiles>().DeleteAll();
            if (agentsList.Count != 0)
            {
                Destroy(agentsList[0]);
                agentsList.Clear();
            }
            // The start marker already sits on a cell centre, so snapping it again keeps it there:
            // x 25 with a groundDelta of 10 on an even map gives floor(2.5)·10 + 5 = 25.
            player = PlaceRigidElement(agent, start.transform.position.x, groundDelta / 2f, start.transform.position.z, mapDimensions, groundDelta, Quaternion.identity);
            flags.unitArrivato = false;
            agentsList.Add(player);
            // Setting start makes Unit.Update request a path on its next frame.
            FlagManager.tilestoggle = true;
            flags.start = true;
        }
    }

    void RemoveRock()
    {
        type = 5;
    }

    void Update()
    {
        // While no run is in progress, any object tagged Agent is destroyed on each frame.
        if (flags.unitArrivato)
        {
            Destroy(GameObject.FindWithTag("Agent"));
        }

        // Painting uses the held button, so dragging paints many cells. Marker placement below
        // needs a fresh press.
        if (Input.GetMouseButton(0) && type != 4)
        {
            mousePosition = cam.ScreenToWorldPoint(Input.mousePosition);
            xMouse = mousePosition.x;
            zMouse = mousePosition.z;
            // Clicks outside the ground's square are ignored.
            if (Mathf.Abs(xMouse) < groundDims / 2f && Mathf.Abs(zMouse) < groundDims / 2f)
            {
                // Cell indices run in reverse of world axes; the map's edges are left out, since
                // x = -groundDims/2 would give mapDimensions, one past the array's end.
                int cellX = Mathf.FloorToInt(mapDimensions - (xMouse + groundDims / 2f) / groundDelta);
                int cellZ = Mathf.FloorToInt(mapDimensions - (zMouse + groundDims / 2f) / groundDelta);
                int[] cell = new int[] { cellX, cellZ };
                // Skipping cells that already hold the brush type avoids redrawing on every frame
                // while the button is held. Type 5 is never stored, so removal always tries its
                // raycast.
                if (typeMap[cellX, cellZ] != type)
                {
                    if (type < 3)
                    {
                        //terreno: non si dipinge sopra un ostacolo
                        if (typeMap[cellX, cellZ] != 3)
                        {
                            typeMap[cellX, cellZ] = type;
                            // Terrain cells are walkable. The changed world position and the
                            // cambiato flag tell other code which cell changed.
                            GetComponent<FlagManager>().camminabile = true;
                            GetComponent<FlagManager>().posizioneCambiata = new Vector3(xMouse, 0f, zMouse);
                            GetComponent<FlagManager>().cambiato = true;
                            TextureGenerator.TextureCellFromImportedTexture(ref texture, cell, importedTextures[type], textureResolution);
                            display.DrawTexture(texture);
                        }
                    }
                    else if (type == 3
                        && (playerPos[0] != cellX || playerPos[1] != cellZ)
                        && (destPos[0] != cellX || destPos[1] != cellZ))
                    {
                        //ostacolo: non sopra agente o destinazione
                        PlaceRigidElement(rock, xMouse, 0.5f, zMouse, mapDimensions, groundDelta, Quaternion.Euler(0f, 180f, 0f));
                        // The cell under the rock is stored as type 3, repainted with texture 0
                        // and marked not walkable.
                        typeMap[cellX, cellZ] = type;
                        TextureGenerator.TextureCellFromImportedTexture(ref texture, cell, importedTextures[0], textureResolution);
                        display.DrawTexture(texture);
                        GetComponent<FlagManager>().camminabile = false;
                        GetComponent<FlagManager>().posizioneCambiata = new Vector3(xMouse, 0f, zMouse);
                        GetComponent<FlagManager>().cambiato = true;
                    }
                    else
                    {
                        RaycastHit hit;
                        // Casts down 1 unit from a height of 1.5 and destroys whatever it hits
                        // first, then sets the cell to type 0 and opens it again.
                        if (type == 5 && Physics.Raycast(new Vector3(xMouse, 1.5f, zMouse), Vector3.down, out hit, 1f))
                        {
                            Destroy(hit.transform.gameObject);
                            typeMap[cellX, cellZ] = 0;
                            GetComponent<FlagManager>().camminabile = true;
                            GetComponent<FlagManager>().posizioneCambiata = new Vector3(xMouse, 0f, zMouse);
                            GetComponent<FlagManager>().cambiato = true;
                        }
                    }
                }
            }
        }
        else if (Input.GetMouseButtonDown(0) && type == 4)
        {
            mousePosition = cam.ScreenToWorldPoint(Input.mousePosition);
            xMouse = mousePosition.x;
            zMouse = mousePosition.z;
            if (Mathf.Abs(xMouse) < groundDims / 2f && Mathf.Abs(zMouse) < groundDims / 2f)
            {
                // This uses the same mapping as painting. With groundDims 100 and 10 cells, x = 45
                // gives 10 − 9.5 = 0.5, which is cell 0, and x = −45 gives cell 9.
                int cellX = Mathf.FloorToInt(mapDimensions - (xMouse + groundDims / 2f) / groundDelta);
                int cellZ = Mathf.FloorToInt(mapDimensions - (zMouse + groundDims / 2f) / groundDelta);
                // Markers cannot be placed on obstacle cells.
                if (typeMap[cellX, cellZ] != 3 && type == 4)
                {
                    if (agents == 0)
                    {
                        if (!agentPlaced)
                        {
                            start = PlaceRigidElement(init, xMouse, groundDelta / 2f, zMouse, mapDimensions, groundDelta, Quaternion.identity);
                            agentPlaced = true;
                            playerPos = new int[] { cellX, cellZ };
                        }
                        else
                        {
                            // Moving a placed marker first calls DeleteAll, as StartGame does,
                            // then repositions the existing object instead of spawning another.
                            GetComponent<InstantiatorForTiles>().DeleteAll();
                            MoveRigidElement(ref start, xMouse, zMouse, mapDimensions, groundDelta, Quaternion.identity);
                            playerPos = new int[] { cellX, cellZ };
                        }
                    }
                    else if (!destPlaced)
                    {
                        goal = PlaceRigidElement(dest, xMouse, groundDelta / 2f, zMouse, mapDimensions, groundDelta, Quaternion.identity);
                        destPlaced = true;
                        destPos = new int[] { cellX, cellZ };
                    }
                    else
                    {
                        GetComponent<InstantiatorForTiles>().DeleteAll();
                        MoveRigidElement(ref goal, xMouse, zMouse, mapDimensions, groundDelta, Quaternion.identity);
                        destPos = new int[] { cellX, cellZ };
                    }
                }
            }
        }
    }

    /// <summary>
    /// Snaps a world point to the centre of its cell and spawns a copy there. With an even count,
    /// cell edges fall on multiples of groundDelta, so x 23 with a groundDelta of 10 gives
    /// floor(2.3)·10 + 5 = 25. With an odd count, centres fall on multiples, so round(2.3)·10 = 20.
    /// </summary>
    GameObject PlaceRigidElement(GameObject element, float xMouse, float h, float zMouse, int mapDimensions, float groundDelta, Quaternion rotation)
    {
        float x, z;
        //allinea l'elemento al centro della casella
        if (mapDimensions % 2 == 0)
        {
            x = Mathf.Floor(xMouse / groundDelta) * groundDelta + groundDelta / 2f;
            z = Mathf.Floor(zMouse / groundDelta) * groundDelta + groundDelta / 2f;
        }
        else
        {
            x = Mathf.Round(xMouse / groundDelta) * groundDelta;
            z = Mathf.Round(zMouse / groundDelta) * groundDelta;
        }
        return Instantiate(element, new Vector3(x, h, z), rotation);
    }

    /// <summary>
    /// Snaps with the same rule as PlaceRigidElement, using the xMouse and zMouse fields set by
    /// Update, and moves the existing object instead of creating one.
    /// </summary>
    void MoveRigidElement(ref GameObject element, float xDest, float zDest, int mapDimensions, float groundDelta, Quaternion rotation)
    {
        float x, z;
        if (mapDimensions % 2 == 0)
        {
            x = Mathf.Floor(xMouse / groundDelta) * groundDelta + groundDelta / 2f;
            z = Mathf.Floor(zMouse / groundDelta) * groundDelta + groundDelta / 2f;
        }
        else
        {
            x = Mathf.Round(xMouse / groundDelta) * groundDelta;
            z = Mathf.Round(zMouse / groundDelta) * groundDelta;
        }
        // The same half cell in height as PlaceRigidElement.
        Vector3 position = new Vector3(x, groundDelta / 2f, z);
        element.transform.position = position;
        element.transform.rotation = rotation;
    }

    /// <summary>
    /// Uses the same cell mapping as painting; the points it is given lie inside the map.
    /// </summary>
    public int GetTerrainType(float x, float z)
    {
        int cellX = Mathf.FloorToInt(mapDimensions - (x + groundDims / 2f) / groundDelta);
        int cellZ = Mathf.FloorToInt(mapDimensions - (z + groundDims / 2f) / groundDelta);
        // typeMap holds only 0 to 3, because marker placement never writes it and removal stores
        // 0.
        return typeMap[cellX, cellZ];
    }
}
