/*
 * Builds Texture2D maps either from a colour array or by tiling a grid of type indices. In tiling,
 * each cell becomes a resolution-by-resolution block copied from the texture its index selects.
 * The two TextureFromTypeMap overloads do the same work and differ only in how the source textures
 * are held.
 */
using UnityEngine;

public static class TextureGenerator
{

    /// <summary>
    /// colourMap needs width * height entries for SetPixels, and point filtering keeps cell edges
    /// sharp.
    /// </summary>
    public static Texture2D TextureFromColourMap(Color[] colourMap, int width, int height)
    {
        Texture2D texture = new Texture2D(width, height);
        texture.filterMode = FilterMode.Point;
        texture.wrapMode = TextureWrapMode.Clamp;
        texture.SetPixels(colourMap);
        texture.Apply();
        return texture;
    }

    /// <summary>
    /// A 4 by 3 map at resolution 16 gives a 64 by 48 texture, and cell (2, 1) fills pixels 32–47
    /// by 16–31. Each type value must be a valid index into importedTextures.
    /// </summary>
    public static Texture2D TextureFromTypeMap(int[,] typeMap, TerrainTextures[] importedTextures, int resolution)
    {
        int width = typeMap.GetLength(0);
        int height = typeMap.GetLength(1);

        Texture2D mapTexture = new Texture2D(width * resolution, height * resolution);
        mapTexture.wrapMode = TextureWrapMode.Clamp;

        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                int[] cellCoordinates = new int[2] { i, j };
                TextureCellFromImportedTexture(ref mapTexture, cellCoordinates, importedTextures[typeMap[i, j]].texture, resolution);
            }
        }

        mapTexture.Apply();

        return mapTexture;


    }

    public static Texture2D TextureFromTypeMap(int[,] typeMap, Texture2D[] importedTextures, int resolution)
    {
        int width = typeMap.GetLength(0);
        int height = typeMap.GetLength(1);

        Texture2D mapTexture = new Texture2D(width * resolution, height * resolution);
        mapTexture.wrapMode = TextureWrapMode.Clamp;

        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                int[] cellCoordinates = new int[2] { i, j };
                TextureCellFromImportedTexture(ref mapTexture, cellCoordinates, importedTextures[typeMap[i, j]], resolution);
            }
        }

        mapTexture.Apply();

        return mapTexture;
    }

    /// <summary>
    /// Copies the bottom-left resolution-square of originalTexture, so that texture must be
    /// readable and at least that large on each side.
    /// </summary>
    public static void TextureCellFromImportedTexture(ref Texture2D mapTexture, int[] coordinates, Texture2D originalTexture, int resolution)
    {
        Color pixelColor;

        int cooX = resolution * coordinates[0];
        int cooY = resolution * coordinates[1];

        for (int i = 0; i < resolution; i++)
        {
            for (int j = 0; j < resolution; j++)
            {
                pixelColor = originalTexture.GetPixel(i, j);
                mapTexture.SetPixel(cooX + i, cooY + j, pixelColor);
            }
        }

        mapTexture.Apply();
    }
}
