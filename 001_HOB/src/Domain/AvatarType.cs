/*
 * Enumerates the avatar choices, from a picture URL to built-in figures.
 */
namespace HOB.Domain
{
    public enum AvatarType
    {
        Url,
        None,
        MaleWithHat,
        MaleBold,
        FemaleCurlyHair,
        FemaleShortHair
    }
}
