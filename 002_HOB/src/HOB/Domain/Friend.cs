/*
 * Adds an in-game flag to BasicUser. FriendsComparer orders friends by UserName using the
 * culture-sensitive string.CompareTo.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HOB.Domain
{
    public class Friend : BasicUser
    {
        public bool IsAlreadyInGame = false;
    }

    public class FriendsComparer : IComparer<Friend>
    {
        public int Compare(Friend x, Friend y)
        {
            return x.UserName.CompareTo(y.UserName);
        }
    }
}
