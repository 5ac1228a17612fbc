/*
 * Observable model holding the friends that the list component shows.
 */
namespace HOB.UI.FriendsList
{
    using System.Collections.Generic;
    using Domain;
    using SyroLio.Core;

    public class FriendListInfo : Observable
    {
        public List<Friend> users = new List<Friend>();
    }
}
