/*
 * Holds the picture size and friend cap for friend-list requests, which fill {0} and {1} of their
 * request formats.
 */
namespace SyroLio.Net.Facebook.Commands
{
	public class LoadFriendsCommandParams
	{
		public readonly int PictureSize;
		public readonly int MaxFriendsAmount;

		public LoadFriendsCommandParams(int pictureSize, int maxFriendsAmount)
		{
			PictureSize = pictureSize;
			MaxFriendsAmount = maxFriendsAmount;
		}
	}
}
