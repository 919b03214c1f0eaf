using UnityEngine;

// Scene 1: the game. Its parts are laid out in build order; what several parts refer to is kept here.
public static partial class GameScene
{
    private static GameSystem gameSystem;
    private static Camera mainCamera;
    private static Player player;
    private static WorldGenerator worldGenerator;
    private static Spawner spawner;
    private static DestroyableObject mainBuilding;
    private static Transform canvas;

    public static void Build()
    {
        BuildSystem();
        BuildCamera();
        BuildWorld();
        BuildPlayer();
        BuildUi();
        BuildStarterItems();
    }
}
