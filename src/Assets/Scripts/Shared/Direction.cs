/// <summary>
/// N is 0 and W is 3; reordering changes their numbers.
/// </summary>
public enum Direction
{
    N,
    E,
    S,
    W
}
