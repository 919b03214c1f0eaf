/// <summary>
/// BaseLayer is 0 and WeaponsUsage is 1, in declaration order.
/// </summary>
public enum AnimatorLayer
{
    BaseLayer,
    WeaponsUsage
}
