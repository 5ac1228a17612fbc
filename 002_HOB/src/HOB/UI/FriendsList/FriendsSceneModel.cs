/*
 * Observable holder of all loaded friends and the filtered subset the list shows.
 */
using HOB.Domain;
using SyroLio.Core;
using System.Collections.Generic;

namespace HOB.UI.FriendsList
{
	public class FriendsSceneModel : Observable {
        public List<Friend> users = new List<Friend>();
        public List<Friend> temporaryUsers = new List<Friend>();
    }
}
