/*
 * Loads the player's friends who use the app. It reads the friends field of the Graph response
 * into a sorted list of users, each with a name, an ID and a picture URL.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using SyroLio.Net.Facebook.Domain;
using UnityEngine;
using SyroLio.Core;

namespace SyroLio.Net.Facebook.Commands
{
	public sealed class FacebookLoadAppFriendsCommand : FacebookLoadFriendsCommand
	{
		/// <summary>
		/// {0} sets both picture height and width and {1} caps the count, so a size of 100 and a
		/// limit of 50 give height(100).width(100) and limit(50); redirect(false) returns the
		/// picture URL as JSON.
		/// </summary>
		private const string kAppFrendsApiRequest = "me/?fields=friends.fields(name,id,picture.fields(url).height({0}).width({0}).redirect(false)).limit({1})";
		
		public FacebookLoadAppFriendsCommand() : base (kAppFrendsApiRequest) {}

		protected override List<FacebookUser> FormUserList(IGraphResult result)
		{
			var users = new List<FacebookUser>();

			object rawFriends = null;
			object rawData = null;
			
			// A response without friends or data gives an empty list, while an entry missing any
			// nested field throws.
			if ((result.ResultDictionary as Dictionary<string, object>)
			    		.TryGetValue("friends", out rawFriends) &&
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
