using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets switchFlag to this button's flag when the button is clicked; the active state reads it and
/// resets it to 0.
/// </summary>
public class ButtonInit : MonoBehaviour
{
    public static int switchFlag = 0;
    public int flag;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(FlagSelected);
    }

    void FlagSelected()
    {
        switchFlag = flag;
    }
}
