/*
 * Generates a square terrain world from a seed: each tile gets the biome of its nearest randomly
 * placed start point, flat and optional mountain noise maps are built, and one child GameObject
 * per chunk is created whose mesh is stitched to its lower and left neighbours and coloured per
 * tile by biome. Afterwards it places trees and objects, raises onGenerateWorld and bakes the
 * NavMeshSurface on the same object. OnValidate adjusts inspector values so sizes divide evenly
 * and biome placement has room.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Random = System.Random;

public class WorldGenerator : MonoBehaviour
{
    #region Properties

    [Range(10, 100)] 
    public int chunkSize;
    
    public GeneratorProperties properties;
    
    [Space(10)]
    public NoiseProperties flatNoiseProparties;

    [Space(10)]
    public NoiseProperties mountainsNoiseProparties;

    [Space(10)]
    public AnimationCurve terrainCurve;

    public int minSpaceBetweenBiome;

    public int numbOfBiomeStartPoints;

    public Biome[] biomes;

    [Space(10)]
    public List<ObjectsToSpawnProperties> objectsToSpawnOnAllBiomes;

    [Header("Enemies")]
    [Space(10)]
    public List<ObjectsToSpawnProperties> enemiesToSpawn;


    [Space(10)]
    public Material terrainMaterial;


    [Space(10)]
    public SphereCollider spawnSafeSpaceFromObjects;

    public SphereCollider spawnSafeSpaceFromMonster;
    
    [Header("Only for testing")]
    [Space(30)]
    public int n;
    public float radius;

    [Space(10)] 
    public bool updateEditorChanges;
    #endregion

    /// <summary>
    /// Biome index for each tile, filled by GenerateTilemap and read when colouring chunks; null
    /// until GenerateWorld runs.
    /// </summary>
    private int[,] tileType;

    private BiomePoint[] biomeStartPoints;

    private Random random;

    [SerializeField, HideInInspector]
    private float terrainMaxHeightToPlaceTree;

    public int seed = -1;


    public int[,] GetTileType()
    {
        return tileType;
    }

    public Random GetRandom => random;


    public float GetTerrainMaxHeightToPlaceTree()
    {
        return terrainMaxHeightToPlaceTree;
    }

    public event Action onGenerateWorld;

    /// <summary>
    /// Unity calls this when inspector values change; a seed of -1 is replaced by a fresh random
    /// one.
    /// </summary>
    private void OnValidate()
    {
        if (seed == -1) seed = UnityEngine.Random.Range(0, Int32.MaxValue);

        foreach (var biome in biomes)
        {
            int maxTreesIndex = 0;

            float maxTreeDensity = 0;
            float sumTreesDensity = 0;

            for (int j = 0; j < biome.biomeTrees.Count(); j++)
            {
                if (biome.biomeTrees.ElementAt(j).treesPerOneField > maxTreeDensity)
                {
                    maxTreeDensity = biome.biomeTrees.ElementAt(j).treesPerOneField;
                    maxTreesIndex = j;
                }

                sumTreesDensity += biome.biomeTrees.ElementAt(j).treesPerOneField;
            }

            // Caps a biome's combined tree density at 0.5 by taking the excess from the densest
            // entry, e.g. 0.3 and 0.4 become 0.3 and 0.2.
            if (sumTreesDensity > 0.5f)
            {
                biome.biomeTrees.ElementAt(maxTreesIndex).treesPerOneField -= sumTreesDensity - 0.5f;
            }
        }

        // Rounds chunkSize down to a multiple of 10 and mapSize down to a multiple of it, e.g. 37
        // and 100 become 30 and 90; the next check raises mapSize, if lower, to the smallest
        // multiple of chunkSize not below 50, which is 60 for chunkSize 30.
        chunkSize -= (chunkSize % 10);
        properties.mapSize -= properties.mapSize % chunkSize;

        if (properties.mapSize < Mathf.Ceil((float) 50 / chunkSize) * chunkSize)
        {
            properties.mapSize = (int) Mathf.Ceil((float) 50 / chunkSize) * chunkSize;
        }

        // Keeps biome spacing at most mapSize / (sqrt(biome count) + 1), e.g. 90 / 3 = 30 for four
        // biomes, and at least 1.
        if (minSpaceBetweenBiome > properties.mapSize / (Mathf.Sqrt(biomes.Length) + 1))
        {
            minSpaceBetweenBiome = (int) (properties.mapSize / (Mathf.Sqrt(biomes.Length) + 1));
        }

        if (minSpaceBetweenBiome <= 0) minSpaceBetweenBiome = 1;

        // Limits extra start points to (mapSize / (2 * spacing)) squared minus the biome count,
        // with integer division: mapSize 200, spacing 10 and four biomes allow 96, and a negative
        // result becomes 0. This bounds how many points the retry loop in GenerateTilemap must
        // place apart.
        if (numbOfBiomeStartPoints >
            Mathf.Pow(properties.mapSize / (2 * minSpaceBetweenBiome), 2) - biomes.Length)
        {
            numbOfBiomeStartPoints = (int) Mathf.Pow(properties.mapSize / (2 * minSpaceBetweenBiome), 2) -
                                     biomes.Length;
        }

        if (numbOfBiomeStartPoints < 0) numbOfBiomeStartPoints = 0;

        // Takes the first t of 0, 0.1, ... 0.9 where terrainCurve is above zero, minus 0.07, so
        // 0.3 gives 0.23; if none qualifies the value stays near 99999. The field is serialized,
        // so the value computed here is saved.
        terrainMaxHeightToPlaceTree = 99999f;

        for (float i = 0; i < 1; i += 0.1f)
        {
            if (terrainCurve.Evaluate(i) > 0)
            {
                terrainMaxHeightToPlaceTree = i;
                break;
            }
        }

        terrainMaxHeightToPlaceTree -= 0.07f;
    }

    private void Start() => GenerateWorld();

    public void GenerateWorld()
    {
        // random is handed to the tilemap, noise, chunk mesh and object steps in this order; a
        // seed repeats the same world only while that order stays fixed.
        random = new Random(seed);

        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        // The first biomes.Length points get one biome each, so every biome appears at least once;
        // the rest are drawn by size priority.
        biomeStartPoints = new BiomePoint[numbOfBiomeStartPoints + biomes.Length];
        tileType = new int[properties.mapSize, properties.mapSize];


        GenerateTilemap();
        // Noise maps are one larger than the tile count per side; with mountains disabled the flat
        // map is reused and no extra noise is drawn from random.
        var flatNoise = Noise.GenerateNoise(random, properties.mapSize + 1, flatNoiseProparties.noiseScale,
            flatNoiseProparties.numbOfOctaves, flatNoiseProparties.persistance, flatNoiseProparties.lacunarity);
        var mountainsNoise = properties.enableMountains
            ? Noise.GenerateNoise(random, properties.mapSize + 1, mountainsNoiseProparties.noiseScale,
                mountainsNoiseProparties.numbOfOctaves, mountainsNoiseProparties.persistance,
                mountainsNoiseProparties.lacunarity)
            : flatNoise;

        int terrainChunksPerOneDimension = properties.mapSize / chunkSize;

        Vector3 stitchOffsetX = new Vector3(chunkSize * properties.tileSize, 0, 0);
        Vector3 stitchOffsetZ = new Vector3(0, 0, chunkSize * properties.tileSize);

        Vector3[][] borderPoints = new Vector3[terrainChunksPerOneDimension][];

        GameObject chunks = new GameObject();
        chunks.name = "Chunks";
        chunks.transform.parent = transform;

        // Centres the map on the origin: with mapSize 60, chunkSize 30 and tileSize 1, chunks sit
        // at -15 and 15 on each axis.
        float startX = properties.mapSize * properties.tileSize / -2 + chunkSize * properties.tileSize / 2;
        float startZ = properties.mapSize * properties.tileSize / -2 + chunkSize * properties.tileSize / 2;
        for (int z = 0; z < terrainChunksPerOneDimension; z++)
        {
            for (int x = 0; x < terrainChunksPerOneDimension; x++)
            {
                Mesh mesh = MeshGenerator.GenerateChunkMesh(
                    z * chunkSize,
                    x * chunkSize,
                    chunkSize,
                    random, properties,
                    flatNoise, mountainsNoise, terrainCurve, spawnSafeSpaceFromObjects.radius);


                GameObject chunk = new GameObject();
                chunk.name = $"Chunk[{z},{x}]";
                chunk.transform.parent = chunks.transform;
                chunk.AddComponent<MeshFilter>();
                chunk.AddComponent<MeshRenderer>();
                chunk.AddComponent<MeshCollider>();
                chunk.transform.position =
                    new Vector3(startX + x * chunkSize * properties.tileSize, 0,
                        startZ + z * chunkSize * properties.tileSize);

                MeshRenderer meshRenderer = chunk.GetComponent<MeshRenderer>();
                MeshFilter meshFilter = chunk.GetComponent<MeshFilter>();
                MeshCollider meshCollider = chunk.GetComponent<MeshCollider>();

                int[] triangles = mesh.triangles;
                Vector3[] vertices = mesh.vertices;
                Vector3[] newVertices = new Vector3[triangles.Length];
                int[] newTriangles = new int[triangles.Length];
                Color32 colors32 = new Color32();
                Color32[] newColor32 = new Color32[triangles.Length];

                // borderPoints[x] still holds the chunk below from the previous row, and
                // borderPoints[x - 1] the chunk just built to the left. With L vertices per side,
                // the lower chunk's last row, indices (L-1)*L to L*L-1, is copied onto this
                // chunk's first row, shifted one chunk length in z into this chunk's local space;
                // L = 11 copies 110..120 onto 0..10.
                if (z != 0)
                {
                    Vector3[] vertOffsetZ = borderPoints[x];
                    int chunkLineSize = (int) Mathf.Sqrt(vertices.Length);
                    int startPoint = (chunkLineSize - 1) * chunkLineSize;
                    int end = 0;
                    for (int i = 0; i < chunkLineSize; i++)
                    {
                        vertices[end + i] = vertOffsetZ[startPoint + i] - stitchOffsetZ;
                    }
                }

                // Copies the left chunk's last column (L-1, 2L-1, ...) onto this chunk's first
                // column (0, L, 2L, ...), shifted back one chunk length in x.
                if (x != 0)
                {
                    Vector3[] vertOffsetX = borderPoints[x - 1];
                    int chunkLineSize = (int) Mathf.Sqrt(vertices.Length);
                    int startPoint = chunkLineSize - 1;
                    int end = 0;
                    for (int i = 0; i < chunkLineSize; i++)
                    {
                        vertices[end] = vertOffsetX[startPoint] - stitchOffsetX;
                        startPoint += chunkLineSize;
                        end += chunkLineSize;
                    }
                }


                // Every triangle corner gets its own vertex so faces keep hard normals and one
                // colour. Each run of six indices is one tile, numbered along rows of chunkSize:
                // with chunkSize 10, index 78 is tile 13, read from tileType[z*10 + 1, x*10 + 3].
                for (int i = 0; i < newTriangles.Length; i++)
                {
                    newVertices[i] = vertices[triangles[i]];
                    newTriangles[i] = i;

                    if (i % 6 == 0)
                    {
                        int offset = i / 6;
                        colors32 = biomes[tileType[z * chunkSize + offset / chunkSize,
                            x * chunkSize + offset % chunkSize]].color;
                    }
                    
                    newColor32[i] = colors32;
                }

                // Keeps the stitched grid-indexed array, not the flattened one, because the next
                // stitch reads it by grid position.
                borderPoints[x] = vertices;
                mesh.vertices = newVertices;
                mesh.triangles = newTriangles;
                mesh.RecalculateNormals();
                mesh.colors32 = newColor32;
                meshRenderer.sharedMaterial = terrainMaterial;
                meshFilter.mesh = mesh;
                meshCollider.sharedMesh = mesh;
            }
        }

        GenerateTreesAndBiomeObjects(flatNoise, mountainsNoise);
        
        
        onGenerateWorld?.Invoke();
        // Baked last, after chunks, objects and onGenerateWorld subscribers; this throws if the
        // object has no NavMeshSurface.
        GetComponent<NavMeshSurface>().BuildNavMesh();
    }
    
    void GenerateTilemap()
    {
        // Cumulative priorities: sizes 1, 3 and 2 give [1, 4, 6], so a draw in [0, 6) picks biome
        // 0 for 0, biome 1 for 1 to 3 and biome 2 for 4 or 5, in proportion to sizePriority.
        int sumBiomeSizePriority = 0;
        int[] biomeSizePriority = new int[biomes.Length];

        int biomeIndex = 0;
        foreach (var biome in biomes)
        {
            sumBiomeSizePriority += biome.sizePriority;
            biomeSizePriority[biomeIndex] = sumBiomeSizePriority;
            biomeIndex++;
        }

        for (int i = 0; i < biomeStartPoints.Length; i++)
        {
            if (i < biomes.Length)
            {
                biomeStartPoints[i] = new BiomePoint();
                biomeStartPoints[i].type = i;
            }
            else
            {
                int value = random.Next(0, sumBiomeSizePriority);
                int type = 0;
                while (true)
                {
                    if (value < biomeSizePriority[type])
                    {
                        biomeStartPoints[i] = new BiomePoint();
                        biomeStartPoints[i].type = type;
                        break;
                    }

                    type++;
                }
            }

            bool found = false;
            Vector2Int tempPos = Vector2Int.zero;
            do
            {
                found = true;
                // Next's upper bound is exclusive, so coordinates run 0 to mapSize - 2; a
                // candidate is redrawn, with no attempt limit, until it lies at least
                // minSpaceBetweenBiome from every earlier point.
                tempPos = new Vector2Int(random.Next(0, properties.mapSize - 1),
                    random.Next(0, properties.mapSize - 1));
                for (int j = 0; j < i; j++)
                {
                    if (Vector2Int.Distance(tempPos, biomeStartPoints[j].pos) < minSpaceBetweenBiome)
                    {
                        found = false;
                        break;
                    }
                }
            } while (!found);

            biomeStartPoints[i].pos = tempPos;
        }

        for (int x = 0; x < properties.mapSize; x++)
        {
            for (int z = 0; z < properties.mapSize; z++)
            {
                // Each tile takes the type of its nearest start point by squared distance, giving
                // Voronoi-shaped biomes; ties keep the earlier point, and with no points the tile
                // stays -1.
                int currentClosestBiomeType = -1;
                int closestBiomeStartDistance = 99999999;
                for (int i = 0; i < biomeStartPoints.Length; i++)
                {
                    int tempX = biomeStartPoints[i].pos.x - x;
                    int tempZ = biomeStartPoints[i].pos.y - z;
                    int distanceSquared = tempX * tempX + tempZ * tempZ;
                    if (distanceSquared < closestBiomeStartDistance)
                    {
                        currentClosestBiomeType = biomeStartPoints[i].type;
                        closestBiomeStartDistance = distanceSquared;
                    }
                }

                tileType[x, z] = currentClosestBiomeType;
            }
        }
    }


    private void GenerateTreesAndBiomeObjects(float[,] noise, float[,] mountainsNoise)
    {
        MapObjectsGenerator mapObjectsGenerator = new MapObjectsGenerator(this);
        mapObjectsGenerator.GenerateTreesAndBiomeObjects(noise, mountainsNoise);
    }

    #region PropertieClass

    [Serializable]
    public class GeneratorProperties
    {
        public bool enableMountains;

        [Range(50, 1000)] public int mapSize = 100;

        public float tileSize = 1;

        public float noiseScale = .01f;

        public float tileMaxOffset = .2f;

        public float yMaxMountain = 1;

        public float yMaxFlatTerrain = 1;
    }

    [Serializable]
    public class NoiseProperties
    {
        public float noiseScale = .01f;

        public int numbOfOctaves;

        public float persistance;

        public float lacunarity;
    }

    [Serializable]
    public class Biome
    {
        public string biomeName = "";

        public List<BiomeTreeProperties> biomeTrees;
        
        public List<ObjectsToSpawnProperties> biomeObjects;

        [Range(1, 1000)] public int sizePriority = 1;

        public Color32 color;

        [Serializable]
        public class BiomeTreeProperties
        {
            public TreeProperties treeProperties;

            [Range(0, 0.5f)] public float treesPerOneField = 0.1f;

            [Range(1, 100)] public int numbOfUniqueTrees = 10;
        }
    }

    [Serializable]
    public class ObjectsToSpawnProperties
    {
        public GameObject gameObjectToPlace;

        [Range(0, 0.5f)] public float objectsPerOneField = 0.1f;
    }

    /// <summary>
    /// type indexes biomes; pos holds tile coordinates, with pos.y used as the z axis.
    /// </summary>
    public class BiomePoint
    {
        public int type;
        public Vector2Int pos;
    }

    #endregion
}
