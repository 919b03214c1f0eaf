/*
 * Checks world generation on the game scene and on hand-built generators: what lies around the
 * free centre, that one seed gives the same trees, and how validation clamps the generator's and a
 * tree's settings. Positions collects the world positions of the children of every direct child of
 * the world with the given group name, and Flat measures distance from the centre on the ground
 * plane.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class WorldGenerationTests
{
    private static List<Vector3> Positions(string group, GameObject world = null) =>
        (world ?? Play.Find("World")).transform.Cast<Transform>().Where(t => t.name == group)
            .SelectMany(t => t.Cast<Transform>()).Select(t => t.position).ToList();

    private static float Flat(Vector3 p) => new Vector2(p.x, p.z).magnitude;

    [Fact]
    public void TheGameSceneGeneratesASeededWorldAroundAFreeCentre()
    {
        Play.Start(1);
        Assert.Equal(25, Play.Find("Chunks").transform.childCount);
        List<Vector3> trees = Positions("Trees");
        List<Vector3> objects = Positions("Biome[Forest]Objects").Concat(Positions("Biome[Plains]Objects")).Concat(Positions("NonBiomeObjects")).ToList();
        Assert.NotEmpty(trees);
        Assert.NotEmpty(objects);
        // Nothing is generated within 8 units of the centre and no enemy within 14; the four
        // spawning platforms lie 23 units out on the axes.
        Assert.All(trees.Concat(objects), p => Assert.True(Flat(p) > 8f));
        Assert.All(Positions("Enemies"), p => Assert.True(Flat(p) > 14f));
        Assert.Equal(new[] { "(0, 23)", "(23, 0)", "(0, -23)", "(-23, 0)" },
            Play.Find("World").transform.Cast<Transform>().Where(t => t.GetComponent<SpawningPlatform>()).Select(t => $"({t.position.x}, {t.position.z})"));
        Assert.True(Play.Find("World").GetComponent<UnityEngine.AI.NavMeshSurface>().built);
        List<Vector3> terrain = Play.Find("Chunks").transform.Cast<Transform>()
            .SelectMany(chunk => chunk.GetComponent<MeshFilter>().mesh.vertices.Select(v => chunk.position + v)).ToList();
        // Chunk vertices are put in world space by adding the chunk position; terrain within 7.7
        // units stays at most 0.5 high, while somewhere it rises above 2.
        Assert.All(terrain.Where(p => Flat(p) < 7.7f), p => Assert.True(p.y <= 0.5f));
        Assert.Contains(terrain, p => p.y > 2f);

        // Starting again with the same settings must give the same tree positions.
        Play.Start(1);
        Assert.Equal(trees, Positions("Trees"));

        // A copy made while playing is not validated, as in a built game: it keeps the limit for trees that it was given.
        WorldGenerator generator = Play.Find("World").GetComponent<WorldGenerator>();
        WorldGenerator copy = UnityEngine.Object.Instantiate(generator);
        Engine.Step();
        Assert.Equal(trees, Positions("Trees", copy.gameObject));
        UnityEngine.Object.Destroy(copy.gameObject);

        // A new seed with changed densities gives other trees, and no enemy's rounded ground cell
        // equals a non-biome object's place.
        generator.seed = 7;
        generator.objectsToSpawnOnAllBiomes[0].objectsPerOneField = 0.4f;
        generator.enemiesToSpawn[0].objectsPerOneField = 0.05f;
        generator.GenerateWorld();
        Engine.Step();
        Assert.NotEqual(trees, Positions("Trees"));
        List<Vector2> taken = Positions("NonBiomeObjects").Select(p => new Vector2(p.x, p.z)).ToList();
        Assert.All(Positions("Enemies"), p => Assert.DoesNotContain(new Vector2(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.z)), taken));
    }

    [Fact]
    public void ValidationLeavesOnlyBiomeStartPointsThatFitOnABigMap()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.RegisterScene(1, () =>
        {
            GameScene.Build();
            WorldGenerator generator = Play.Find<WorldGenerator>("World");
            generator.properties.mapSize = 200;
            generator.minSpaceBetweenBiome = 9;
            generator.numbOfBiomeStartPoints = 1000;
        });

        // Loading runs on another task with a 30-second limit, so a generation that never finishes
        // fails with the message instead of hanging the run.
        Assert.True(Task.Run(() => Program.Load(1)).Wait(System.TimeSpan.FromSeconds(30)), "the world is still being generated");
        // A 200 map with 1000 start points at least 9 apart must still finish and give 400 chunks.
        Assert.Equal(400, Play.Find("Chunks").transform.childCount);
    }

    [Fact]
    public void ValidationClampsTheGeneratorsSettings()
    {
        WorldGenerator generator = null;
        Engine.Reset();
        Engine.Build(() =>
        {
            generator = new GameObject("World").AddComponent<WorldGenerator>();
            generator.chunkSize = 25;
            generator.properties = new WorldGenerator.GeneratorProperties { mapSize = 30 };
            generator.terrainCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0f), new Keyframe(1f, 1f));
            var trees = new List<WorldGenerator.Biome.BiomeTreeProperties>
            {
                new WorldGenerator.Biome.BiomeTreeProperties { treesPerOneField = 0.4f },
                new WorldGenerator.Biome.BiomeTreeProperties { treesPerOneField = 0.3f },
            };
            generator.biomes = new[] { new WorldGenerator.Biome { biomeTrees = trees } };
        });

        // Expected after validation: chunk size 25 down to 20, map size 30 up to 60, the seed no
        // longer -1, and tree densities of 0.4 and 0.3 scaled to sum 0.5.
        Assert.Equal(20, generator.chunkSize);
        Assert.Equal(60, generator.properties.mapSize);
        Assert.NotEqual(-1, generator.seed);
        Assert.Equal(0.5f, generator.biomes[0].biomeTrees.Sum(t => t.treesPerOneField), 3);
        // The curve stays at 0 up to 0.5 and then rises to 1, and the maximum terrain height for
        // trees is expected between 0.5 and 0.6.
        Assert.InRange(generator.GetTerrainMaxHeightToPlaceTree(), 0.5f, 0.6f);
    }

    [Fact]
    public void TreePropertiesValidationKeepsRangesInOrder()
    {
        var tree = ScriptableObject.CreateInstance<TreeProperties>();
        tree.numbOfBranchesMin = 3;
        tree.numbOfBranchesMax = 1;
        tree.beginBranchesAtPart = 6;
        tree.endBranchesAtPart = 2;
        tree.trunkParts = 4;
        tree.widthBegin = 0.2f;
        tree.widthEnd = 0.5f;
        tree.branchPartLength.min = -5f;
        tree.branchPartLength.max = 20f;

        tree.OnValidate();

        // Validation raises the branch maximum to the minimum of 3, sets the branch parts to 4 and
        // 6 for 4 trunk parts, keeps the end width at the begin width and clamps the length range
        // to 0 to 10, whose Lerp of NaN gives its maximum.
        Assert.Equal(3, tree.numbOfBranchesMax);
        Assert.Equal((4, 6), (tree.beginBranchesAtPart, tree.endBranchesAtPart));
        Assert.Equal(0.2f, tree.widthEnd);
        Assert.Equal((0f, 10f), (tree.branchPartLength.min, tree.branchPartLength.max));
        Assert.Equal(10f, tree.branchPartLength.Lerp(float.NaN));
    }

    [Fact]
    public void ATreeGrowsBetweenItsMinimumAndMaximumBranches()
    {
        Engine.Reset();
        var properties = ScriptableObject.CreateInstance<TreeProperties>();
        properties.trunkParts = 3;
        properties.beginBranchesAtPart = 2;
        properties.endBranchesAtPart = 2;
        properties.numbOfBranchesMin = 2;
        properties.numbOfBranchesMax = 4;
        properties.chanceToCreateBranchPastMin = 0.5f;
        properties.OnValidate();

        // Five seeds grow five trees, each with between 2 and 4 branches.
        for (int seed = 0; seed < 5; seed++)
        {
            GameObject tree = TreeGenerator.CreateTree(properties, new System.Random(seed), new Material());
            Assert.InRange(tree.transform.Cast<Transform>().Count(t => t.name == "Branch"), 2, 4);
        }
    }
}
