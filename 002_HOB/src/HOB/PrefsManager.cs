/*
 * Persists the vibration, music and sound switches in Unity PlayerPrefs as the strings
 * bool.ToString writes, "True" or "False", and parses them back on read. A key never written reads
 * as "true", so every option starts enabled. A stored value that bool.Parse rejects makes the
 * getter throw.
 */
using SyroLio.Core;
using UnityEngine;

namespace HOB
{
	public class PrefsManager : MonoSingleton<PrefsManager> {

        const string VIBRATION = "VIBRATION";
		const string SOUND = "SOUND";
		const string MUSIC = "MUSIC";
		const string SHOWMYPICTURE = "SHOWMYPICTURE";
		const string SHOWMYNAME = "SHOWMYNAME";

        public bool IsVibrationEnabled
        {
            get
            {
				return bool.Parse(PlayerPrefs.GetString(VIBRATION, "true"));
            }
            set
            {
                PlayerPrefs.SetString(VIBRATION, value.ToString());
            }
        }

		public bool IsMusicEnabled
		{
			get
			{
				return bool.Parse(PlayerPrefs.GetString(MUSIC, "true"));
			}
			set
			{
				PlayerPrefs.SetString(MUSIC, value.ToString());
			}
		}

		public bool IsSoundEnabled
		{
			get
			{
				return bool.Parse(PlayerPrefs.GetString(SOUND, "true"));
			}
			set
			{
				PlayerPrefs.SetString(SOUND, value.ToString());
			}
		}
	}
}
