/*
 * Wraps one texture in a serializable class the inspector can edit.
 */
using UnityEngine;

[System.Serializable]
public class TerrainTextures
{
    public Texture2D texture;
}
