using UnityEngine;

/// <summary>
/// Shows the map's texture on this object.
/// </summary>
public class MapDisplay : MonoBehaviour
{
    public void DrawTexture(Texture2D texture)
    {
        GetComponent<Renderer>().material.mainTexture = texture;
    }
}
