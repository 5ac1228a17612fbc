/*
 * Which side of the top bar: left or right.
 */
namespace HOB.UI.Components
{
    public enum TopBarSide
    {
        Left,
        Right
    }
}
