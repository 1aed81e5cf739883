using UnityEngine;

public class ResetLadder : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Static fields keep their values across scene loads, so the flag is cleared here.
        FlagManager.finitoTutto = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
