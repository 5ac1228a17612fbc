/*
 * Maps a category to its localized label, and any value other than Animal, City or Country yields
 * the Fruit label. GetDescription gives a value's [Description] text, else its name.
 */
using System;
using HOB.UI.Game.Configs;
using SyroLio.Net.Facebook;

namespace HOB.Utills
{
	public static class EnumUtils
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

		public static string GetDescription(Enum value)
		{
			return EnumDescriptionExtentions.GetDescription(value);
		}
	}
}
