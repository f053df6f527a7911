using UnityEngine;

/// <summary>
/// Restores the terrain to its start-up heights, since heightmap edits persist on the shared
/// TerrainData.
/// </summary>
public class ResetTerrain : MonoBehaviour
{
    public Terrain Terrain;
    private float[,] originalHeights;

    void Start()
    {
        //Prendo l'altezza originale del terreno
        originalHeights = Terrain.terrainData.GetHeights(0, 0, Terrain.terrainData.heightmapWidth, Terrain.terrainData.heightmapHeight);
    }

    //Ogni volta che il gameObject viene distrutto, resetto il terreno
    void OnDestroy()
    {
        Terrain.terrainData.SetHeights(0, 0, originalHeights);
    }
}
