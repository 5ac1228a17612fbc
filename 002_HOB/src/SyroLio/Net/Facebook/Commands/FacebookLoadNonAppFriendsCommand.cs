/*
 * Loads friends who can be invited to the app. It reads the invitable_friends field of the Graph
 * response into a sorted list of users, each with a name, an ID and a picture URL.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using SyroLio.Net.Facebook.Domain;
using UnityEngine;
using SyroLio.Core;

namespace SyroLio.Net.Facebook.Commands
{
	public sealed class FacebookLoadNonAppFriendsCommand : FacebookLoadFriendsCommand
	{
		/// <summary>
		/// The picture size fills both height and width through {0}, and the friend cap fills limit
		/// through {1}; redirect(false) returns picture URLs as JSON instead of image redirects.
		/// </summary>
		private const string kNonAppFriendsApiRequestFormat = "me/?fields=invitable_friends.fields(name,id,picture.fields(url).height({0}).width({0}).redirect(false)).limit({1})";
		
		public FacebookLoadNonAppFriendsCommand() : base (kNonAppFriendsApiRequestFormat) {}

		protected override List<FacebookUser> FormUserList(IGraphResult result)
		{
			var users = new List<FacebookUser>();

			object rawFriends = null;
			object rawData = null;
			
			// A response without invitable_friends or data gives an empty list; an entry missing
			// any nested field throws.
			if ((result.ResultDictionary as Dictionary<string, object>)
			    		.TryGetValue("invitable_friends", out rawFriends) &&
			    	(rawFriends as Dictionary<string, object>)
			    		.TryGetValue("data", out rawData))
			{
				var friends = (List<object>)rawData;

				for (int i = 0; i < friends.Count; i++)
				{
					var user = (Dictionary<string, object>)friends[i];

					string id = (string)user["id"];
                	string name = (string)user["name"];
                	var picture = (Dictionary<string, object>)user["picture"];
                	var data = (Dictionary<string, object>)picture["data"];
                	string url = (string)data["url"];

					users.Add(new FacebookUser(name, id, url));
				}
			}

			users.Sort((FacebookUser u1, FacebookUser u2) => 
				   {
						return u1.CompareTo(u2);
					});
			
			return users;
		}
	}
}
