/*
 * Turns read and publish permission enums into their description strings for a login request and
 * records in LoginPermissionsType which kinds were requested; Permissions joins both lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace SyroLio.Net.Facebook.Commands
{
	//=================================
	// Other classes
	//=================================
	
	public sealed class LoginParams
	{
		public readonly List<string> ReadPermissions = new List<string>();
		public readonly List<string> PublishPermissions = new List<string>();
		public readonly LoginPermissionsType LoginPermissionsType;
		
		//=============== Constructors ===============\\\
		public LoginParams()
		{
			ReadPermissions = new List<string>();
			LoginPermissionsType = LoginPermissionsType.WithReadPermissions;
		}
		
		public LoginParams(params ReadPermissions[] readPermissions)
		{
			// A null array gives an empty list; PublishPermissions keeps the empty list from its
			// initializer.
			ReadPermissions = readPermissions != null ? readPermissions
				.Select(p => p.GetDescription()).ToList() : new List<string>();
			LoginPermissionsType = LoginPermissionsType.WithReadPermissions;
		}
		
		public LoginParams(params PublishPermissions[] publishPermissions)
		{
			PublishPermissions = publishPermissions != null ? publishPermissions
				.Select(p => p.GetDescription()).ToList() : new List<string>();
			LoginPermissionsType = LoginPermissionsType.WithPublishPermissions;
		}
		
		public LoginParams(PublishPermissions[] publishPermissions, ReadPermissions[] readPermissions)
		{
			// Unlike the single-kind constructors, this one has no null check: both arrays must be
			// non-null, or Select throws.
			PublishPermissions = publishPermissions.Select(p => p.GetDescription()).ToList();
			ReadPermissions = readPermissions.Select(p => p.GetDescription()).ToList();
			LoginPermissionsType = LoginPermissionsType.WithReadPublishPermissions;
		}
		
		public string[] Permissions
		{
			// Read permissions come first, so read [r1] and publish [p1] give [r1, p1], built as a
			// new array on every get.
			get { return ReadPermissions.Concat(PublishPermissions).ToArray(); }
		}
	}
}
