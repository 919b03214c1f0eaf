/*
 * Places trees, per-biome objects, objects shared by all biomes and then enemies onto the square
 * map, each on a randomly chosen free tile. The constructor copies settings, biomes, the shared
 * System.Random and the parent transform from WorldGenerator, and GenerateTreesAndBiomeObjects
 * runs the stages in that fixed order. A used tile is set to null in its list rather than removed,
 * so list indices and Count stay stable and later stages skip it. Tree and biome-object placement
 * in a biome stops once its free tiles drop to 20% of the start. Every placed position is shifted
 * by half the map size so the map is centred on the parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class MapObjectsGenerator
{
    private WorldGenerator.GeneratorProperties properties;
    private WorldGenerator.Biome[] biomes;
    private System.Random random;
    private Transform transform;

    private WorldGenerator worldGenerator;

    /// <summary>
    /// One candidate list per biome, indexed like biomes; entries become null once a tile is taken.
    /// </summary>
    private List<Vector2?>[] biomeAvailablePoints;
    /// <summary>
    /// Live count of non-null entries per biome, decremented by the tree and biome-object stages.
    /// </summary>
    private int[] availablePointsNumber;
    private int[] minAvailablePoints;
    /// <summary>
    /// Tiles taken by shared objects. Those stages null a separate list, so SpawnEnemies needs this
    /// set to avoid them.
    /// </summary>
    private HashSet<Vector2> nonBiomeObjectsPoints = new HashSet<Vector2>();
    private readonly Vector2 mapCentre;

    public MapObjectsGenerator(WorldGenerator worldGeneratorParent)
    {
        worldGenerator = worldGeneratorParent;

        properties = worldGenerator.properties;
        biomes = worldGenerator.biomes;
        random = worldGenerator.GetRandom;
        transform = worldGenerator.gameObject.transform;

        biomeAvailablePoints = new List<Vector2?>[biomes.Length];
        availablePointsNumber = new int[biomes.Length];
        minAvailablePoints = new int[biomes.Length];
        mapCentre = new Vector2(properties.mapSize / 2, properties.mapSize / 2);
    }

    public void GenerateTreesAndBiomeObjects(float[,] noise, float[,] mountainsNoise)
    {
        for (int i = 0; i < biomeAvailablePoints.Length; i++)
        {
            // Capacity hint only, and the lists grow if exceeded. Integer division happens first:
            // mapSize 100 and 4 biomes give 10000/4 = 2500, times 1.5 = 3750.
            biomeAvailablePoints[i] = new List<Vector2?>((int)((properties.mapSize * properties.mapSize / biomes.Length) * 1.5f));
        }

        // Squared radius, so each tile is tested against squared distance without a square root.
        // For example, radius 10 gives 100.
        float spawnSafeSpaceSqrDistance = Mathf.Pow(worldGenerator.spawnSafeSpaceFromObjects.radius, 2);
        for (int y = 0; y < properties.mapSize; y++)
        {
            float sqrPowYDistance = Mathf.Pow(y - mapCentre.y, 2);
            for (int x = 0; x < properties.mapSize; x++)
            {
                // With mountains enabled, a tile qualifies only if its mountain noise is strictly
                // between 0 and the tree height limit. With mountains off, every tile passes this
                // test.
                if (!properties.enableMountains ||
                    (mountainsNoise[y, x] < worldGenerator.GetTerrainMaxHeightToPlaceTree() && mountainsNoise[y, x] > 0))
                {
                    if (sqrPowYDistance + Mathf.Pow(x - mapCentre.x, 2) > spawnSafeSpaceSqrDistance)
                    {
                        // The tile type is used directly as the biome index, so it must lie in [0,
                        // biomes.Length).
                        biomeAvailablePoints[worldGenerator.GetTileType()[y, x]].Add(new Vector2(x, y));
                    }
                }
            }
        }

        for (int i = 0; i < biomes.Length; i++)
        {
            availablePointsNumber[i] = biomeAvailablePoints[i].Count;
            // Reserve floor. With 1000 candidates, 200 stay free for the later stages.
            minAvailablePoints[i] = (int)(availablePointsNumber[i] * 0.2f);
        }

        GenerateTrees();
        // Count includes nulled entries, because nulling never shrinks a list. This is therefore
        // the total found by the scan, and it sizes the shared-object and enemy counts.
        int availablePointsOnStart = 0;
        for (int i = 0; i < biomes.Length; i++)
        {
            availablePointsOnStart += biomeAvailablePoints[i].Count;
        }

        GenerateBiomeObjects(noise);

        // Starts as all entries and is decremented for each taken or too-central one, so it ends
        // equal to availablePoints.Count.
        int numberOfAvailablePoints = 0;
        for (int i = 0; i < biomeAvailablePoints.Length; i++)
        {
            numberOfAvailablePoints += biomeAvailablePoints[i].Count;
        }
        List<Vector2?> availablePoints = new List<Vector2?>(numberOfAvailablePoints);
        float spawnSafeSpaceFromObjectsOnStart = worldGenerator.spawnSafeSpaceFromObjects.radius;
        for (int i = 0; i < biomeAvailablePoints.Length; i++)
        {
            for (int j = 0; j < biomeAvailablePoints[i].Count; j++)
            {
                if (biomeAvailablePoints[i][j] != null && Vector2.Distance((Vector2)biomeAvailablePoints[i][j], mapCentre) > spawnSafeSpaceFromObjectsOnStart)
                {
                    availablePoints.Add(biomeAvailablePoints[i][j]);
                    continue;
                }
                numberOfAvailablePoints--;
            }
        }

        // Passed by ref so GenerateNonBiomeObjects can decrement it as it places objects.
        GenerateNonBiomeObjects(availablePoints, ref numberOfAvailablePoints, availablePointsOnStart, noise);

        SpawnEnemies(availablePointsOnStart, noise);
    }

    /// <summary>
    /// Each tree type makes treesPerOneField × (list size) attempts in its biome. The first
    /// numbOfUniqueTrees are generated procedurally and the rest are clones of those.
    /// </summary>
    private void GenerateTrees()
    {
        GameObject treesGameObject = new GameObject();
        treesGameObject.name = "Trees";
        treesGameObject.transform.parent = transform;

        for (int i = 0; i < biomes.Length; i++)
        {
            for (int j = 0; j < biomes[i].biomeTrees.Count; j++)
            {
                // Shadows the properties field; map size is read through this.properties below.
                var properties = biomes[i].biomeTrees[j];

                var treesObject = new List<GameObject>(properties.numbOfUniqueTrees);
                int availablePointsOnStart = biomeAvailablePoints[i].Count;

                // With 1000 entries and treesPerOneField 0.05, k runs 0..49.
                for (int k = 0; k < availablePointsOnStart * properties.treesPerOneField; k++)
                {
                    if (availablePointsNumber[i] <= minAvailablePoints[i])
                    {
                        break;
                    }

                    int randomNumber; Vector2? vectorPos;

                    // Rerolls until it hits a free slot, since taken slots stay in the list as
                    // null.
                    do
                    {
                        randomNumber = random.Next(0, biomeAvailablePoints[i].Count);
                        vectorPos = biomeAvailablePoints[i][randomNumber];
                    } while (vectorPos == null);

                    GameObject treeToPlace = null;
                    // With numbOfUniqueTrees 3, k = 0, 1 and 2 build new trees, and later k pick
                    // one of those three at random to copy.
                    if (k < properties.numbOfUniqueTrees)
                    {
                        treeToPlace = TreeGenerator.CreateTree(properties.treeProperties, random, worldGenerator.terrainMaterial);
                        treesObject.Add(treeToPlace);
                    }
                    else
                    {
                        treeToPlace = Object.Instantiate(treesObject[random.Next(0, treesObject.Count)]);
                    }

                    treeToPlace.transform.parent = treesGameObject.transform;
                    // Trees sit at height 0 and are centred. With mapSize 100, tile (10, 70)
                    // becomes (-40, 0, 20).
                    treeToPlace.transform.position = new Vector3(((Vector2)vectorPos).x, 0, ((Vector2)vectorPos).y) - new Vector3(this.properties.mapSize / 2, 0, this.properties.mapSize / 2);
                    biomeAvailablePoints[i][randomNumber] = null;
                    availablePointsNumber[i]--;
                }
            }
        }
    }

    private void GenerateBiomeObjects(float[,] noise)
    {
        for (int i = 0; i < biomes.Length; i++)
        {
            // One container per biome, named after biomeName.
            GameObject biomesObject = new GameObject();
            biomesObject.name = "Biome[" + biomes[i].biomeName + "]" + "Objects";
            biomesObject.transform.parent = transform;

            for (int j = 0; j < biomes[i].biomeObjects.Count; j++)
            {
                var properties = biomes[i].biomeObjects[j];
                int availablePointsOnStart = biomeAvailablePoints[i].Count;

                for (int k = 0; k < availablePointsOnStart * properties.objectsPerOneField; k++)
                {
                    if (availablePointsNumber[i] <= minAvailablePoints[i])
                    {
                        break;
                    }

                    int randomNumber; Vector2? vectorPos;

                    do
                    {
                        randomNumber = random.Next(0, biomeAvailablePoints[i].Count);
                        vectorPos = biomeAvailablePoints[i][randomNumber];
                    } while (vectorPos == null);

                    GameObject objectToPlace = Object.Instantiate(properties.gameObjectToPlace);
                    objectToPlace.transform.parent = biomesObject.transform;
                    // Height is the flat noise at [y, x] times yMaxFlatTerrain, the same scaling
                    // MeshGenerator applies to flat vertices.
                    objectToPlace.transform.position = new Vector3(((Vector2)vectorPos).x, noise[(int)((Vector2)vectorPos).y, (int)((Vector2)vectorPos).x] * this.properties.yMaxFlatTerrain, ((Vector2)vectorPos).y);
                    objectToPlace.transform.position -= new Vector3(this.properties.mapSize / 2, 0, this.properties.mapSize / 2);

                    biomeAvailablePoints[i][randomNumber] = null;
                    availablePointsNumber[i]--;
                }
            }
        }
    }

    /// <summary>
    /// Draws from the merged list for each shared object type. The count is based on the scan
    /// total, and placement stops when the shared counter reaches zero.
    /// </summary>
    private void GenerateNonBiomeObjects(List<Vector2?> availablePoints, ref int currAvailablePoints, int availablePointsOnStart, float[,] noise)
    {
        for (int i = 0; i < worldGenerator.objectsToSpawnOnAllBiomes.Count; i++)
        {
            // A new container is made per object type, and all of them share the name
            // NonBiomeObjects.
            GameObject biomesObject = new GameObject();
            biomesObject.name = "NonBiomeObjects";
            biomesObject.transform.parent = transform;

            var properties = worldGenerator.objectsToSpawnOnAllBiomes[i];
            // The cast truncates: 4000 tiles × 0.01 = 40 objects.
            for (int j = 0; j < (int)(availablePointsOnStart * properties.objectsPerOneField); j++)
            {
                if (currAvailablePoints <= 0)
                {
                    break;
                }

                int randomNumber; Vector2? vectorPos;
                do
                {
                    randomNumber = random.Next(0, availablePoints.Count);
                    vectorPos = availablePoints[randomNumber];
                } while (vectorPos == null);

                GameObject objectToPlace = Object.Instantiate(properties.gameObjectToPlace);
                objectToPlace.transform.parent = biomesObject.transform;
                objectToPlace.transform.position = new Vector3(((Vector2)vectorPos).x, noise[(int)((Vector2)vectorPos).y, (int)((Vector2)vectorPos).x] * this.properties.yMaxFlatTerrain, ((Vector2)vectorPos).y);
                objectToPlace.transform.position -= new Vector3(this.properties.mapSize / 2, 0, this.properties.mapSize / 2);

                // Only the merged list is nulled, so the tile is also recorded in
                // nonBiomeObjectsPoints for SpawnEnemies to exclude.
                availablePoints[randomNumber] = null;
                nonBiomeObjectsPoints.Add((Vector2)vectorPos);
                currAvailablePoints--;
            }

        }
    }

    private void RemoveAvailablePointsFromRange(List<Vector2?> availablePoints, ref int currAvailablePoints, float range)
    {
        for (int i = 0; i < availablePoints.Count; i++)
        {
            Vector2? p = availablePoints[i];
            if (p != null && Vector2.Distance((Vector2)p, mapCentre) > range)
            {
                continue;
            }
            availablePoints[i] = null;
            currAvailablePoints--;
        }
    }

    /// <summary>
    /// Builds enemy candidates from the biome lists, excluding taken tiles, tiles holding shared
    /// objects, and tiles within the monster safe radius of the centre. Each enemy type is then
    /// spawned on random candidates.
    /// </summary>
    private void SpawnEnemies(int availablePointsOnStart, float[,] noise)
    {
        int dynamicAvailableNumberOfPoints = 0;
        for (int i = 0; i < biomeAvailablePoints.Length; i++)
        {
            dynamicAvailableNumberOfPoints += biomeAvailablePoints[i].Count;
        }

        List<Vector2?> availablePointsForZombies = new List<Vector2?>(dynamicAvailableNumberOfPoints);
        float spawnSafeSpaceFromMonsterOnStart = worldGenerator.spawnSafeSpaceFromMonster.radius;
        for (int y = 0; y < biomeAvailablePoints.Length; y++)
        {
            for (int x = 0; x < biomeAvailablePoints[y].Count; x++)
            {
                if (biomeAvailablePoints[y][x] != null && !nonBiomeObjectsPoints.Contains((Vector2)biomeAvailablePoints[y][x]) && Vector2.Distance((Vector2)biomeAvailablePoints[y][x], mapCentre) > spawnSafeSpaceFromMonsterOnStart)
                {
                    availablePointsForZombies.Add((Vector2)biomeAvailablePoints[y][x]);
                    continue;
                }
                // Rejected entries are subtracted, so the counter ends equal to
                // availablePointsForZombies.Count.
                dynamicAvailableNumberOfPoints--;
            }
        }

        for (int i = 0; i < worldGenerator.enemiesToSpawn.Count; i++)
        {
            GameObject enemiesGameObject = new GameObject();
            enemiesGameObject.name = "Enemies";
            enemiesGameObject.transform.parent = this.transform;

            var properties = worldGenerator.enemiesToSpawn[i];
            // As with shared objects, the count is the scan total times objectsPerOneField,
            // truncated.
            for (int j = 0; j < (int)(availablePointsOnStart * properties.objectsPerOneField); j++)
            {
                if (dynamicAvailableNumberOfPoints <= 0)
                {
                    break;
                }

                int randomNumber; Vector2? vectorPos;
                do
                {
                    randomNumber = random.Next(0, availablePointsForZombies.Count);
                    vectorPos = availablePointsForZombies[randomNumber];
                } while (vectorPos == null);

                GameObject objectToPlace = Object.Instantiate(properties.gameObjectToPlace);
                objectToPlace.transform.parent = enemiesGameObject.transform;
                Vector3 finalPos = new Vector3(((Vector2)vectorPos).x, noise[(int)((Vector2)vectorPos).y, (int)((Vector2)vectorPos).x] * this.properties.yMaxFlatTerrain, ((Vector2)vectorPos).y);
                finalPos -= new Vector3(this.properties.mapSize / 2, 0, this.properties.mapSize / 2);
                NavMeshAgent agent = objectToPlace.GetComponent<NavMeshAgent>();
                // An object with a NavMeshAgent is moved with Warp, which places the agent through
                // the navigation system. Other objects are moved by their transform.
                if (agent)
                {
                    agent.Warp(finalPos);
                }
                else
                {
                    objectToPlace.transform.position = finalPos;
                }
                availablePointsForZombies[randomNumber] = null;
                dynamicAvailableNumberOfPoints--;
            }
        }
    }
}
