/// <summary>
/// Fixed layer indices. DestroyableObject puts itself and its children on one of them.
/// </summary>
public class GameLayers
{
    public static int Terrain => 9;
    public static int DestroyableObjects => 10;
    public static int Items => 11;
}
