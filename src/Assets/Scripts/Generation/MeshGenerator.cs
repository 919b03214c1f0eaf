/*
 * Builds one terrain chunk as a grid of (chunkSize+1)² vertices, read from the flat and mountain
 * noise maps at the chunk's offset into the full map. Each vertex gets a random jitter, two
 * triangles are added per cell, and positions are centred on the chunk.
 */
using UnityEngine;

public class MeshGenerator
{
    public static Mesh GenerateChunkMesh(int offsetZ, int offsetX,
        int chunkSize, System.Random random,
        WorldGenerator.GeneratorProperties properties, float[,] noiseMapFlat, float[,] noiseMapMountain,
        AnimationCurve terrainCurve, float radiusFromSpawnNoMountains)
    {
        // For chunkSize 4 this gives 5 vertices per line, 25 vertices and 4·4·6 = 96 triangle
        // indices.
        int numbOfVertsPerLine = chunkSize + 1;
        var triangles = new int[chunkSize * chunkSize * 6];
        Vector3[] vertices = new Vector3[numbOfVertsPerLine * numbOfVertsPerLine];

        int i = 0;
        int j = 0;

        float offsetXStart = ((chunkSize * properties.tileSize) / (-2));
        float offsetZStart = ((chunkSize * properties.tileSize) / (-2));

        var mapCentre = new Vector2(properties.mapSize / 2, properties.mapSize / 2);
        float spawnSafeSpaceFromObjectsSqrDistance = Mathf.Pow(radiusFromSpawnNoMountains, 2);
        for (int z = 0; z < numbOfVertsPerLine; z++)
        {
            float sqrPowZDistance = Mathf.Pow(z + offsetZ - mapCentre.y, 2);
            for (int x = 0; x < numbOfVertsPerLine; x++)
            {
                // Jitter is an integer in [-tileMaxOffset·10000, tileMaxOffset·10000) divided by
                // 10000. So 0.3 gives values in [-0.3, 0.3) with four decimals. Draws happen per
                // vertex in loop order, so the same seed reproduces the mesh.
                float randomOffsetZ = properties.tileMaxOffset != 0 ? (float)random.Next((int)(-properties.tileMaxOffset * 10000), (int)(properties.tileMaxOffset * 10000)) / 10000 : 0;
                float randomOffsetX = properties.tileMaxOffset != 0 ? (float)random.Next((int)(-properties.tileMaxOffset * 10000), (int)(properties.tileMaxOffset * 10000)) / 10000 : 0;

                float yPosition = properties.yMaxMountain * terrainCurve.Evaluate(noiseMapMountain[z + offsetZ, x + offsetX]);
                // Flat noise is used when the curve gives 0, when mountains are off, or when the
                // vertex lies inside the no-mountain radius around the map centre.
                if (yPosition == 0 || !properties.enableMountains ||
                    sqrPowZDistance + Mathf.Pow(x + offsetX - mapCentre.x, 2) < spawnSafeSpaceFromObjectsSqrDistance)
                {
                    yPosition = noiseMapFlat[z + offsetZ, x + offsetX] * properties.yMaxFlatTerrain;
                }

                vertices[i] = new Vector3(offsetXStart +
                                              x * properties.tileSize + randomOffsetX,
                                          yPosition,
                                          offsetZStart +
                                              z * properties.tileSize + randomOffsetZ);
                // Only vertices off the last row and column start a quad. With 5 per line and i =
                // 0, the triangles are (0, 5, 6) and (0, 6, 1).
                if (z < chunkSize && x < chunkSize)
                {
                    triangles[j] = i;
                    triangles[j + 1] = i + numbOfVertsPerLine;
                    triangles[j + 2] = i + numbOfVertsPerLine + 1;
                    triangles[j + 3] = i;
                    triangles[j + 4] = i + numbOfVertsPerLine + 1;
                    triangles[j + 5] = i + 1;
                    j += 6;
                }
                i++;
            }
        }

        Mesh mesh = new Mesh();
        mesh.name = "ChunkMesh[" + offsetZ + "," + offsetX + "]";
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        return mesh;
    }
}
