/*
 * How an animation repeats: not at all, once, or in a loop.
 */
namespace HOB.Utills
{
    public enum AnimationLoopType
    {
        None,
        Once,
        Loop
    }
}
