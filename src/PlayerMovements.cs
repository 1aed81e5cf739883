/*
 * Moves the player one grid cell per key press, adds up the weighted cost of the cells it enters,
 * and records time and cost when it touches the Target. pos is the cell the player is heading for.
 * A new key press is taken only once the player has reached pos. The player eases toward pos each
 * frame at a speed divided by the weight of the cell it is in. Results go into FlagManager's
 * static lists and counters for the score screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class PlayerMovements : MonoBehaviour
{

    public float standardSpeed = 20;
    private float currentSpeed;
    Grid grid;
    Node currentNode;
    Node nextNode;
    /// <summary>
    /// Sum of the weights of the cells entered, with diagonal entries counting 1.414 times. It is
    /// printed and scored multiplied by 10, matching the path search's step scale.
    /// </summary>
    public float costoViaggio;
    float tempoStart;
    float tempoTot;
    Vector3 pos;
    Transform currentTrans;
    // Start is called before the first frame update
    void Start()
    {
        FlagManager.finitoTutto = false;
        GetComponent<Collider>().enabled = true;
        // The Plane object is expected to carry both the FlagManager and the Grid.
        GameObject.Find("Plane").GetComponent<FlagManager>().playerArrivato = false;
        pos = transform.position;
        currentTrans = transform;
        tempoStart = Time.time;

        
        grid = GameObject.Find("Plane").GetComponent<Grid>();
        currentNode = grid.NodeFromWorld(transform.position);
        currentSpeed = standardSpeed / currentNode.weight;


    }

    // Update is called once per frame
    void Update()
    {
        // This is the cell under the current position, so it changes as soon as the moving player
        // crosses a cell border, before it reaches pos.
        nextNode = grid.NodeFromWorld(transform.position);

        currentTrans = transform;

        // A change on both axes is a diagonal entry. Entering a weight-3 cell diagonally adds 3 *
        // 1.414 = 4.242 and sets the speed to 20 / 3. Unwalkable cells are not counted and leave
        // currentNode unchanged.
        if ((currentNode.x != nextNode.x)  && (currentNode.z != nextNode.z))
        {
            if(nextNode.walkable == true)
            {
                costoViaggio += nextNode.weight * 1.414f;
                currentSpeed = standardSpeed / nextNode.weight;
                currentNode = nextNode;
            }
            
        }
        else if((currentNode.x != nextNode.x) || (currentNode.z != nextNode.z))
        {
            if (nextNode.walkable == true)
            {
                costoViaggio += nextNode.weight;
                currentSpeed = standardSpeed / nextNode.weight;
                currentNode = nextNode;
            }
        }
        // movimenti per pressione bottoni
        if (Input.GetKeyDown(KeyCode.D) && (currentTrans.position == pos)
            && (transform.position + Vector3.right * grid.nodeDiam).x < grid.gridWorldSize.x / 2
            && grid.NodeFromWorld(transform.position + Vector3.right * grid.nodeDiam).walkable == true)
        {
            // A key is accepted only when the player sits on pos (Vector3 == allows a tiny
            // tolerance), the target stays within ±gridWorldSize / 2 (gridWorldSize.y bounds z),
            // and the target cell is walkable. The else-if chain takes at most one key per frame.
            pos = pos + Vector3.right * grid.nodeDiam;
        }
        else if (Input.GetKeyDown(KeyCode.A) && (currentTrans.position == pos)
            && (transform.position + Vector3.left * grid.nodeDiam).x > -grid.gridWorldSize.x / 2
            && grid.NodeFromWorld(transform.position + Vector3.left * grid.nodeDiam).walkable == true)
        {
            pos = pos + Vector3.left * grid.nodeDiam;
        }
        else if (Input.GetKeyDown(KeyCode.W) && (currentTrans.position == pos)
            && (transform.position + Vector3.forward * grid.nodeDiam).z < grid.gridWorldSize.y / 2
            && grid.NodeFromWorld(transform.position + Vector3.forward * grid.nodeDiam).walkable == true)
        {
            pos = pos + Vector3.forward * grid.nodeDiam;
        }
        else if (Input.GetKeyDown(KeyCode.S) && (currentTrans.position == pos)
            && (transform.position + Vector3.back * grid.nodeDiam).z > -grid.gridWorldSize.y / 2
            && grid.NodeFromWorld(transform.position + Vector3.back * grid.nodeDiam).walkable == true)
        {
            pos = pos + Vector3.back * grid.nodeDiam;
        }
        else if (Input.GetKeyDown(KeyCode.Q) && (currentTrans.position == pos)
            && (transform.position + Vector3.forward * grid.nodeDiam).z < grid.gridWorldSize.y / 2
            && (transform.position + Vector3.left * grid.nodeDiam).x > -grid.gridWorldSize.x / 2
            && grid.NodeFromWorld(transform.position + (Vector3.forward + Vector3.left) * grid.nodeDiam).walkable == true)
        {
            // The diagonal keys check the bound on both axes, but walkability only for the
            // diagonal cell itself.
            pos = pos + (Vector3.forward + Vector3.left) * grid.nodeDiam;
        }
        else if (Input.GetKeyDown(KeyCode.E) && (currentTrans.position == pos)
            && (transform.position + Vector3.forward * grid.nodeDiam).z < grid.gridWorldSize.y / 2
            && (transform.position + Vector3.right * grid.nodeDiam).x < grid.gridWorldSize.x / 2
            && grid.NodeFromWorld(transform.position + (Vector3.forward + Vector3.right) * grid.nodeDiam).walkable == true)
        {
            pos = pos + (Vector3.forward + Vector3.right) * grid.nodeDiam;
        }
        else if (Input.GetKeyDown(KeyCode.Z) && (currentTrans.position == pos)
            && (transform.position + Vector3.back * grid.nodeDiam).z > -grid.gridWorldSize.y / 2
            && (transform.position + Vector3.left * grid.nodeDiam).x > -grid.gridWorldSize.x / 2
            && grid.NodeFromWorld(transform.position + (Vector3.back + Vector3.left) * grid.nodeDiam).walkable == true)
        {
            pos = pos + (Vector3.back + Vector3.left) * grid.nodeDiam;
        }
        else if (Input.GetKeyDown(KeyCode.C) && (currentTrans.position == pos)
            && (transform.position + Vector3.back * grid.nodeDiam).z > -grid.gridWorldSize.y / 2
            && (transform.position + Vector3.right * grid.nodeDiam).x < grid.gridWorldSize.x / 2
            && grid.NodeFromWorld(transform.position + (Vector3.back + Vector3.right) * grid.nodeDiam).walkable == true)
        {
            pos = pos + (Vector3.back + Vector3.right) * grid.nodeDiam;
        }

        // MoveTowards moves at most deltaTime * currentSpeed per frame and stops exactly on pos.
        transform.position = Vector3.MoveTowards(transform.position, pos, Time.deltaTime * currentSpeed);
    }
    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Target")
        {
            // The collider is disabled first, so a second contact with the Target cannot record
            // the arrival twice.
            GetComponent<Collider>().enabled = false;
            tempoTot = Time.time - tempoStart;
            FlagManager.tempoPlayer.Add(tempoTot);
            FlagManager.costoPlayer.Add(costoViaggio);
            GameObject.Find("Plane").GetComponent<FlagManager>().countArrivati++;
            GameObject.Find("Plane").GetComponent<FlagManager>().playerArrivato = true;
            string playerText;
            // With 2 players, the first arrival makes countArrivati 1 and shows READY PLAYER 2.
            // The second arrival makes it 2 and hands over to A*.
            if (GameObject.Find("Plane").GetComponent<FlagManager>().countArrivati < FlagManager.players)
            {
                playerText = "READY PLAYER \n" + (GameObject.Find("Plane").GetComponent<FlagManager>().countArrivati + 1);
            }
            else
            {
                playerText = "NOW IT'S A*'S TURN";
            }
            GameObject.Find("CanvasStartScreen").GetComponent<Canvas>().transform.Find("PlayerText").GetComponent<Text>().text = playerText;
            GameObject.Find("CanvasStartScreen").GetComponent<Canvas>().enabled = true;
            print("Giocatore " + GameObject.Find("Plane").GetComponent<FlagManager>().countArrivati + " arrivato in " + tempoTot + " secondi.");
            print("Costo totale: " + costoViaggio*10);
        }
    }
}
