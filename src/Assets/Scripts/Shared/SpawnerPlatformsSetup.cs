/*
 * When the world generator reports a generated world, each platform prefab is cloned under the
 * generator's transform and positioned and sized for the map. The clone then replaces the array
 * entry, so later readers of the array get the scene instances.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshSurface))]
public class SpawnerPlatformsSetup : MonoBehaviour
{
    public WorldGenerator worldGenerator;

    public SpawningPlatform[] spawningPlatforms = new SpawningPlatform[4];

    private void Awake()
    {
        worldGenerator.onGenerateWorld += OnGenerateWorld;
    }

    private void OnGenerateWorld()
    {
        int i = 0;
        foreach (SpawningPlatform platform in spawningPlatforms)
        {
            var spawningPlatformGO = Instantiate(platform.gameObject, worldGenerator.transform);
            SpawningPlatform spawningPlatform = spawningPlatformGO.GetComponent<SpawningPlatform>();
            spawningPlatform.SetPositionAndSize(worldGenerator.properties.mapSize);
            spawningPlatforms[i] = spawningPlatform;
            i++;
        }
    }
}
