/*
 * Fills the score table on start with one row per player, using FlagManager's recorded costs
 * (times 10) and times, then adds an A* row with the unit's cost and time unscaled. costoPlayer
 * and tempoPlayer must each hold at least players entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreBuild : MonoBehaviour
{
  void Start()
    {
        for (int i = 0; i < FlagManager.players; i++)
        {
            transform.Find("PlayersText").GetComponent<Text>().text += "PLAYER " + (i+1) + "\n\n";
            transform.Find("CostsText").GetComponent<Text>().text += FlagManager.costoPlayer[i]*10 + "\n\n";
            transform.Find("TimesText").GetComponent<Text>().text += FlagManager.tempoPlayer[i] + " s\n\n";
        }
        transform.Find("PlayersText").GetComponent<Text>().text += "A* \n\n";
        transform.Find("CostsText").GetComponent<Text>().text += FlagManager.unitCost + "\n\n";
        transform.Find("TimesText").GetComponent<Text>().text += FlagManager.unitTempo + " s\n\n";
    }

}
