/*
 * Base user record with an id, a display name and an avatar. The default constructor leaves id and
 * name empty and gives an empty Facebook avatar. The name-and-avatar constructor creates a new
 * random GUID id, and UpdateProfile copies all three from a Person.
 */
namespace HOB.Domain
{
    using System;
    using SyroLio.Core;

    public class BasicUser : Observable
    {
        public string Id;
        public string UserName;
        public AvatarInfo Avatar;

        public BasicUser()
        {
            Id = string.Empty;
            UserName = string.Empty;
            Avatar = new AvatarInfo(AvatarType.Url, string.Empty);
        }

        public BasicUser(string userName, AvatarInfo avatar)
        {
            Id = Guid.NewGuid().ToString();
            UserName = userName;
            // Keeps the caller's AvatarInfo reference, so the SetNewAvatar calls below also change
            // that caller's object.
            Avatar = avatar;
        }

        public virtual void UpdateProfile(Person player)
        {
            Id = player.Id;
            UserName = player.Name;
            Avatar = new AvatarInfo(player.Avatar, player.PictureUrl);
        }

        public void SetNewName(string newName)
        {
            UserName = newName;
        }
        /// <summary>
        /// All SetNewAvatar overloads edit the existing Avatar in place rather than replacing it.
        /// The URL-only form also resets Type to None.
        /// </summary>
        public void SetNewAvatar(AvatarInfo newAvatarType)
        {
            Avatar.Type = newAvatarType.Type;
            Avatar.PictureUrl = newAvatarType.PictureUrl;
        }
        public void SetNewAvatar(AvatarType newAvatarSubType, string url)
        {
            Avatar.Type = newAvatarSubType;
            Avatar.PictureUrl = url;
        }
        public void SetNewAvatar(string pictureUrl)
        {
            Avatar.Type = AvatarType.None;
            Avatar.PictureUrl = pictureUrl;
        }


    }
}
