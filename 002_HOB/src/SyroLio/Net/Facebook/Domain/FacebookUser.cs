/*
 * Describes a Facebook user by name, id and picture URL, and orders users by name.
 */
using System;
using UnityEngine;
using SyroLio.Core;

namespace SyroLio.Net.Facebook.Domain
{
	public sealed class FacebookUser : Observable, IComparable
	{
		public readonly string UserName;
		public readonly string FacebookID;
		public readonly string FacebookPictureUrl;
		
		public FacebookUser(string userName, string facebookID, string facebookPictureUrl)
		{
			UserName = userName;
			FacebookID = facebookID;
			FacebookPictureUrl = facebookPictureUrl;
		}
		
		public int CompareTo(object obj)
		{
			// A null argument sorts before this user; an argument that is not a FacebookUser makes
			// the as-cast give null and the member access throw.
			if (obj == null)
				return 1;
			return UserName.CompareTo((obj as FacebookUser).UserName);
		}
	}
}
