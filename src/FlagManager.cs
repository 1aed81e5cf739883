using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings and run state shared by the scripts, on the object "Plane". In the play scene, where
/// player and agent are set, Return on the start screen starts the next turn: a new piece while
/// players are left, then the A* agent.
/// </summary>
public class FlagManager : MonoBehaviour
{
    public static int players = 1;
    public static int numeroTiles = 20;
    public static bool finitoTutto;
    public static bool tilestoggle;
    public static List<float> tempoPlayer = new List<float>();
    public static List<float> costoPlayer = new List<float>();
    public static float unitTempo;
    public static float unitCost;

    // 1 A*, 2 greedy best-first, 3 Dijkstra.
    public int algorithm = 1;
    public float standarspeed = 20;
    public bool teachingMode;
    public float teachWait = 0.05f;
    public bool start;
    public bool unitArrivato;
    public bool playerArrivato;
    public int countArrivati;
    // An editor change for Grid: the cell at posizioneCambiata, whether it can be walked on.
    public bool cambiato;
    public bool camminabile;
    public Vector3 posizioneCambiata;

    public GameObject player;
    public GameObject agent;

    void Start()
    {
        tempoPlayer.Clear();
        costoPlayer.Clear();
    }

    void Update()
    {
        if (player == null)
        {
            return;
        }
        Canvas startScreen = GameObject.Find("CanvasStartScreen").GetComponent<Canvas>();
        if (startScreen.enabled && Input.GetKeyDown(KeyCode.Return))
        {
            startScreen.enabled = false;
            Destroy(GameObject.FindWithTag("Player"));
            if (countArrivati < players)
            {
                Instantiate(player);
            }
            else
            {
                Instantiate(agent);
                start = true;
            }
        }
        if (countArrivati == players && unitArrivato)
        {
            finitoTutto = true;
        }
    }
}
