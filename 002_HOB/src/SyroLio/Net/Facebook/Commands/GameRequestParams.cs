/*
 * Holds the fixed title, message, data payload and recipient ids for a game request, with
 * constructors for many recipients, one recipient or none.
 */
namespace SyroLio.Net.Facebook.Commands
{
	public sealed class GameRequestParams
	{
		public readonly string Title;
		public readonly string Message;
		public readonly string Data;
		public readonly string[] IDArray;
		
		
		public GameRequestParams(string title, string message, string data, string[] iDArray)
		{
			Title = title;
			Message = message;
			Data = data;
			IDArray = iDArray;
		}
		
		public GameRequestParams(string title, string message, string data, string userId)
		{
			Title = title;
			Message = message;	
			Data = data;
			IDArray = new[] { userId };
		}
		
		/// <summary>
		/// IDArray stays null here, and FB.AppRequest receives that null as its recipient list.
		/// </summary>
		public GameRequestParams(string title, string message, string data)
		{
			Title = title;
			Message = message;	
			Data = data;
		}
	}
}
