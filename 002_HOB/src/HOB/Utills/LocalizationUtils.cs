/*
 * Exposes the game's localized UI texts as read-only properties, each fetching its string by key
 * through Language.Get. No property caches anything, so every read does a new lookup. Most keys
 * are the property name itself, but a few differ. Callers such as the category mapper use these
 * properties instead of raw keys, so a key needs changing in only one place here. A new label
 * needs a matching entry in the language data.
 */
using UnityEngine;

namespace HOB.Utills
{
    public static class LocalizationUtils
    {
        /// <summary>
        /// Keys are passed exactly as written, so their spelling and case must match the entries in
        /// the language data.
        /// </summary>
        public static string Menu
        {
            get { return Language.Get("Menu"); }
        }

        public static string RandomChallenge
        {
            get { return Language.Get("RandomChallenge"); }
        }

        public static string ChallengeAFriend
        {
            get { return Language.Get("ChallengeAFriend"); }
        }

		public static string Accept
		{
			get { return Language.Get("Accept"); }
		}

		public static string Reject
		{
			get { return Language.Get("Reject"); }
		}

		public static string GamesPlayed
        {
            get { return Language.Get("GamesPlayed"); }
        }

        public static string GamesWon
        {
            get { return Language.Get("GamesWon"); }
        }

        public static string Profile
        {
            get { return Language.Get("Profile"); }
        }

        public static string HighestScore
        {
            get { return Language.Get("HighestScore"); }
        }

        public static string HighestUnbeatenRun
        {
            get { return Language.Get("HighestUnbeatenRun"); }
        }

        public static string FastestResponse
        {
            get { return Language.Get("FastestResponse"); }
        }

        public static string AverageResponse
        {
            get { return Language.Get("AverageResponse"); }
        }

        public static string Settings
        {
            get { return Language.Get("Settings"); }
        }

        public static string SignOut
        {
            get { return Language.Get("SignOut"); }
        }

        public static string Account
        {
            get { return Language.Get("Account"); }
        }

        public static string Username
        {
            get { return Language.Get("Username"); }
        }

        public static string NewPassword
        {
            get { return Language.Get("NewPassword"); }
        }

        public static string RepeatPassword
        {
            get { return Language.Get("RepeatPassword"); }
        }

        public static string Unlink
        {
            get { return Language.Get("Unlink"); }
        }

        public static string FriendList
        {
            get { return Language.Get("FriendList"); }
        }

        public static string Challenge
        {
            get { return Language.Get("Challenge"); }
        }

        /// <summary>
        /// InviteFriends and InviteFriend are separate keys with separate entries.
        /// </summary>
        public static string InviteFriends
        {
            get { return Language.Get("InviteFriends"); }
        }

        public static string InviteFriend
        {
            get { return Language.Get("InviteFriend"); }
        }

        /// <summary>
        /// Country, City, Fruit and Animal are the category labels the category mapper returns,
        /// with Fruit as its fallback.
        /// </summary>
        public static string Country
        {
            get { return Language.Get("Country"); }
        }

        public static string City
        {
            get { return Language.Get("City"); }
        }

        public static string Fruit
        {
            get { return Language.Get("Fruit"); }
        }

        public static string Animal
        {
            get { return Language.Get("Animal"); }
        }

        public static string TimeMultiplier
        {
            get { return Language.Get("TimeMultiplier"); }
        }

		public static string Score
		{
			get { return Language.Get("Score"); }
		}

		public static string OpponentScore
		{
			get { return Language.Get("OpponentScore"); }
		}
        
		public static string YouWon
        {
            get { return Language.Get("YouWon"); }
        }

        /// <summary>
        /// Key and property share this spelling, so renaming one without the other breaks the
        /// lookup.
        /// </summary>
        public static string YouLoose
        {
            get { return Language.Get("YouLoose"); }
        }

        public static string Draw
        {
            get { return Language.Get("Draw"); }
        }

        public static string Home
        {
            get { return Language.Get("Home"); }
        }

        public static string Login
        {
            get { return Language.Get("Login"); }
        }

		/// <summary>
		/// The key here is "Incorrect", not the property name.
		/// </summary>
		public static string IncorrectPassword
		{
			get { return Language.Get("Incorrect"); }
		}

		/// <summary>
		/// The key here is "RepeatError", not the property name.
		/// </summary>
		public static string RepeatPasswordError
		{
			get { return Language.Get("RepeatError"); }
		}

		public static string RandomPlayer
		{
			get { return Language.Get("RandomPlayer"); }
		}

		public static string OpponentLeft
		{
			get { return Language.Get("OpponentLeft"); }
		}

		public static string YouLeft
		{
			get { return Language.Get("YouLeft"); }
		}

		public static string YouReject
		{
			get { return Language.Get("YouReject"); }
		}

		public static string OpponentReject
		{
			get { return Language.Get("OpponentReject"); }
		}

		/// <summary>
		/// The key keeps this exact spelling, so the property and the language data must change
		/// together.
		/// </summary>
		public static string OpponetNotFound
		{
			get { return Language.Get("OpponetNotFound"); }
		}
    }
}
