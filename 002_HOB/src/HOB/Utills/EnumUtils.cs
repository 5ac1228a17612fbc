/*
 * Maps a category to its localized label, and any value other than Animal, City or Country yields
 * the Fruit label.
 */
using HOB.UI.Game.Configs;

namespace HOB.Utills
{
	public static partial class EnumUtils
	{
		public static string ToText(this Category category)
		{
			switch (category)
			{
				case Category.Animal:
					return LocalizationUtils.Animal;
				case Category.City:
					return LocalizationUtils.City;
				case Category.Country:
					return LocalizationUtils.Country;
				default:
					return LocalizationUtils.Fruit;
			}
		}
	}
}
