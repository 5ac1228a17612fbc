/*
 * The Facebook permissions the commands ask for; GetDescription gives a permission's Graph name
 * from its [Description].
 */
using System;
using System.ComponentModel;

namespace SyroLio.Net.Facebook
{
    public enum ReadPermissions
    {
        [Description("public_profile")] PublicProfile,
        [Description("email")] Email,
        [Description("user_friends")] UserFriends
    }

    public enum PublishPermissions
    {
        [Description("publish_actions")] PublishActions,
        [Description("manage_pages")] ManagePages
    }

    public enum LoginPermissionsType
    {
        WithReadPermissions,
        WithPublishPermissions,
        WithReadPublishPermissions
    }

    public static class EnumDescriptionExtentions
    {
        public static string GetDescription(this Enum value)
        {
            // The enum member's field is looked up by the name ToString gives; a value with no
            // named member, such as (ReadPermissions)5, finds no field, and GetCustomAttribute
            // then throws ArgumentNullException.
            var field = value.GetType().GetField(value.ToString());
            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            // A member without [Description] falls back to its own name, e.g.
            // LoginPermissionsType.WithReadPermissions gives "WithReadPermissions".
            return attribute != null ? attribute.Description : value.ToString();
        }
    }
}
