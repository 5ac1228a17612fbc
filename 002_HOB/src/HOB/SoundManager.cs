/*
 * Plays background music and short sound effects loaded from Unity Resources through one shared
 * instance. Init adds a looping music AudioSource and a pool of non-looping effect sources,
 * preloads both music clips and restores the on/off flags from PrefsManager; the other methods
 * need Init to have run. Each effect loads its clip when played and takes the first idle pool
 * source. The music source is shared by the theme, stop, pause, continue and iPod methods, which
 * coordinate through the enabled flag and the saved IsMusicEnabled preference.
 */
namespace HOB
{
    using System;
    using System.Collections.Generic;
    using SyroLio.Core;
    using UnityEngine;

    public class SoundManager : MonoSingleton<SoundManager>
    {
        /// <summary>
        /// While all ten sources are playing, a further PlayEffect is skipped and returns null.
        /// </summary>
        private const int SFX_POOL_SIZE = 10;
        #region Fields

        /// <summary>
        /// An effect with several paths has variants to choose from. For WinStep, random = -1 gives
        /// Random.Range(0, 4), so an index from 0 to 3. Passing 1 for PointsCountUp picks its
        /// second path. An index outside the array throws.
        /// </summary>
        private static readonly Dictionary<SoundEffect, string[]> _typeToUrl = new Dictionary<SoundEffect, string[]>
        {
            {
                SoundEffect.Click,
                new[]
                {
                    "Sounds/SFX/stop_button"
                }
            },
            {
                SoundEffect.Timer,
                new[]
                {
                    "Sounds/SFX/timer_loop"
                }
            },
            {
                SoundEffect.PointsCountUp,
                new[]
                {
                    "Sounds/SFX/Points_count_up_loop", "Sounds/SFX/Points_count_up_end"
                }
            },
            {
                SoundEffect.LetterCount,
                new[]
                {
                    "Sounds/SFX/letter_count_loop", "Sounds/SFX/letter_count_end"
                }
            },
            {
                SoundEffect.EnterText,
                new[]
                {
                    "Sounds/SFX/enter_text"
                }
            },
            {
                SoundEffect.LoseStep,
                new[]
                {
                    "Sounds/SFX/Lose_step_1"
                }
            },
            {
                SoundEffect.Win,
                new[]
                {
                    "Sounds/Total_Win"
                }
            },
            {
                SoundEffect.Lose,
                new[]
                {
                    "Sounds/Total_Lose"
                }
            },
            {
                SoundEffect.WinStep,
                new[]
                {
                    "Sounds/SFX/Win_step_1",
                    "Sounds/SFX/Win_step_2",
                    "Sounds/SFX/Win_step_3",
                    "Sounds/SFX/Win_step_4"
                }
            },
        };

        /// <summary>
        /// Init caches only these two themes, and PlayMusic can play only cached themes.
        /// </summary>
        private static readonly Dictionary<MusicTheme, string> _musicThemeToUrl = new Dictionary<MusicTheme, string>()
        {
            {
                MusicTheme.MenuSound,
                "Sounds/Hob_gameplay"
            },
            {
                MusicTheme.GameSound,
                "Sounds/gameplay_music"
            },
        };

        // Музыка/звуки
        private bool _backgroundMusicEnabled = true;
        /// <summary>
        /// Unlike the music flag, this flag's property setter also writes PrefsManager.
        /// </summary>
        private bool _soundEffectEnabled = true;

        private float _effectsVolume = 1;
        private float _musicVolume = 1;

        // Кэш фоновой музыки
        private Dictionary<MusicTheme, AudioClip> _cache = new Dictionary<MusicTheme, AudioClip>();
       

        // Источник звука на Unity
        private AudioSource _musicAudioSource;
        private readonly List<AudioSource> _effectSoundPool;
        /// <summary>
        /// PlayIpodMusic sets this and StopIpodMusic clears it; none of the other playback methods
        /// read it.
        /// </summary>
        private bool _isIpodMusicPlaying;

        private MusicTheme _currentTheme;
        #endregion

        public SoundManager()
        {
            _effectSoundPool = new List<AudioSource>();
        }

        /// <summary>
        ///     Включение фоновой музыки
        /// </summary>
        public bool IsBackgroundMusicEnabled
        {
            get { return _backgroundMusicEnabled; }
            // This setter changes only the in-memory flag. StopMusic, PauseMusic, ContinueMusic
            // and PlayMusic write the saved preference themselves.
            set { _backgroundMusicEnabled = value; }
        }

        /// <summary>
        ///     Включение звуковых эффектов
        /// </summary>
        public bool IsSoundEffectEnabled
        {
            get { return _soundEffectEnabled; }
            set
            {
                PrefsManager.Instance.IsSoundEnabled = value;
                _soundEffectEnabled = value;
            }
        }

        /// <summary>
        ///     Громкость фоновой музыки
        /// </summary>
        public float MusicVolume
        {
            get { return _musicVolume; }
        }

        /// <summary>
        ///     Громкость эффектов
        /// </summary>
        public float EffectsVolume
        {
            get { return _effectsVolume; }
        }

        /// <summary>
        ///     Выставления громкости для фоновой музыки
        /// </summary>
        /// <param name="volume">Уровень громкости</param>
        public void ChangeMusicVolume(float volume)
        {
            // Устанавливаем громкость
            _musicVolume = volume;
            // Throws NullReferenceException if called before Init creates the music source.
            _musicAudioSource.volume = volume;
        }

        /// <summary>
        ///     Выставления громкости для всех ефффектов
        /// </summary>
        /// <param name="volume">Уровень громкости</param>
        public void ChangeEffectsVolume(float volume)
        {
            // Устанавливаем громкость
            _effectsVolume = volume;
            // Every pool source takes the new volume, whether idle or playing. Until this is
            // called, Init leaves the sources at the default volume of 1.
            for (int i = 0; i < _effectSoundPool.Count; i++)
                _effectSoundPool[i].volume = volume;
        }


        #region Init

        protected override void Init()
        {
            // Создаем источники звука
            _musicAudioSource = gameObject.AddComponent<AudioSource>();
            _musicAudioSource.loop = true;
            _musicAudioSource.playOnAwake = false;
            for (int i = 0; i < SFX_POOL_SIZE; i++)
            {
                var s = gameObject.AddComponent<AudioSource>();
                s.loop = false;
                _effectSoundPool.Add(s);
            }

            // Добавляем фоновую музыку в кэш
            _cache.Add(MusicTheme.GameSound, Resources.Load(_musicThemeToUrl[MusicTheme.GameSound]) as AudioClip);
            _cache.Add(MusicTheme.MenuSound, Resources.Load(_musicThemeToUrl[MusicTheme.MenuSound]) as AudioClip);

            // The flags are restored only after the sources exist. Assigning IsSoundEffectEnabled
            // also writes the loaded value back to PrefsManager.
            IsBackgroundMusicEnabled = PrefsManager.Instance.IsMusicEnabled;
            IsSoundEffectEnabled = PrefsManager.Instance.IsSoundEnabled;
        }

        #endregion

        #region Player event handlers

        private void OnMediaPlayerFinishedChoose(int obj)
        {
            PlayIpodMusic();
        }

        private void OnMediaPlayerCancelled()
        {
            StopIpodMusic();
        }

        #endregion Player event handlers

        /// <summary>
        ///     Метод останавливает музыку
        /// </summary>
        public void StopMusic()
        {
            // Stop and Pause both save music as disabled, so PlayMusic ignores requests until
            // ContinueMusic turns it back on.
            PrefsManager.Instance.IsMusicEnabled = false;
            IsBackgroundMusicEnabled = false;

            // Если музыку играли
            if (_musicAudioSource.clip != null)
                _musicAudioSource.Stop();
        }

        /// <summary>
        ///     Метод останавливает (пауза) музыку
        /// </summary>
        public void PauseMusic()
        {
            // Pause keeps the playback position, so ContinueMusic resumes where it left off; after
            // StopMusic, Play starts the clip over.
            PrefsManager.Instance.IsMusicEnabled = false;
            IsBackgroundMusicEnabled = false;

            // Если музыку играли
            if (_musicAudioSource.clip != null)
                _musicAudioSource.Pause();
        }

        /// <summary>
        ///     Метод продолжает проигрывать музыку
        /// </summary>
        public void ContinueMusic(bool flag = true)
        {
            // With flag false the call does nothing.
            if (flag)
            {
                // The flag is enabled first because PlayMusic returns early while it is false.
                // With no clip yet, the last theme is started, or the enum's default theme if
                // PlayMusic never ran.
                IsBackgroundMusicEnabled = true;
                if (_musicAudioSource.clip != null)
                    _musicAudioSource.Play();
                else
                    PlayMusic(_currentTheme);

                PrefsManager.Instance.IsMusicEnabled = true;
            }
        }

        /// <summary>
        ///     Метод проигрывает фоновую музыку
        /// </summary>
        /// <param name="theme">Тема игры</param>
        public void PlayMusic(MusicTheme theme)
        {
            // While music is disabled the request is dropped, and the theme is not remembered for
            // ContinueMusic.
            if (IsBackgroundMusicEnabled)
            {
                _currentTheme = theme;
                PrefsManager.Instance.IsMusicEnabled = true;
                // Throws KeyNotFoundException for a theme that Init did not cache.
                _musicAudioSource.clip = _cache[theme];
                _musicAudioSource.Play();
            }
        }
        public SFXToken PlayEffect(SoundEffect effect, int random = -1)
        {
            return PlayEffect(effect, 0, random);
        }
        /// <summary>
        ///     Метод проигрывает звучики из ресурсов
        /// </summary>
        public SFXToken PlayEffect(SoundEffect effect, float delay, int random = -1)
        {
            if (IsSoundEffectEnabled)
            {
                for (int i = 0; i < _effectSoundPool.Count; i++)
                {
                    if (!_effectSoundPool[i].isPlaying)
                    {
                        var s = _effectSoundPool[i];
                        // With random = -1, Random.Range(0, Length) picks the variant; its upper
                        // bound is exclusive, so every variant can come up. The clip is loaded
                        // from Resources on each call.
                        s.clip = Resources.Load(_typeToUrl[effect][
                            random != -1 ? random : UnityEngine.Random.Range(0, _typeToUrl[effect].Length)]) as AudioClip;
                        // A positive delay starts the effect that many seconds later; zero or less
                        // plays it at once.
                        if (delay > 0)
                            s.PlayDelayed(delay);
                        else
                            s.Play();
                        return new SFXToken(s);
                    }
                }
                // Reached only when every source is busy; the effect is logged and dropped, not
                // queued.
                MonoLog.Log(MonoLogChannel.Sound, string.Format("Effect {0} was skipped because not free slots found", effect));
            }
            return null;
        }

        public bool IsIpodMusicPlaying
        {
            get { return _isIpodMusicPlaying; }
        }

        public void PlayIpodMusic()
        {
            _isIpodMusicPlaying = true;
            // The music is stopped rather than paused, so StopIpodMusic restarts the clip from the
            // beginning. The music preference is left unchanged.
            _musicAudioSource.Stop();
        }

        public void StopIpodMusic()
        {
            _isIpodMusicPlaying = false;
            // Music resumes only when it is enabled and nothing is playing, but the flag is
            // cleared in every case.
            if (!_musicAudioSource.isPlaying && IsBackgroundMusicEnabled)
                _musicAudioSource.Play();
        }
    }
}
