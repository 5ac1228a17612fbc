/*
 * Describes an avatar as a type plus a picture URL. The copy constructor builds a separate object,
 * so later edits do not touch the source.
 */
namespace HOB.Domain
{

    public sealed class AvatarInfo : DomainObject
    {
        public AvatarType Type;
        public string PictureUrl;
        public const int PictureSize = 80;

        public AvatarInfo(AvatarType subType, string pictureUrl)
        {
            Type = subType;
            PictureUrl = pictureUrl;
        }

        public AvatarInfo(AvatarInfo other)
        {
            Type = other.Type;
            PictureUrl = other.PictureUrl;
        }
    }
}
