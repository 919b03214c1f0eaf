/// <summary>
/// Values count from 0 in this order, so reordering changes any stored number.
/// </summary>
public enum TreeLeavesShape
{
    Round,
    Tear,
    Flat
}
