/*
 * Sound state lives in PlayerPrefs and two fields. The music switch, Mute and Unmute all go
 * through UpdateThemeVolume, which puts the theme at full volume only when music is on and not
 * muted, and at zero otherwise, so the theme keeps playing silently. The theme source is made on
 * the first PlayTheme, and the SoundsView is found on the first PlaySound and kept.
 */
using UnityEngine;

namespace GalraLio.Shared.Sounds
{
    /// <summary>
    /// Plays the theme on one looping source that lives across scenes, and each sound on a copy of
    /// the SoundsView's prefab. The music and sound switches are kept in PlayerPrefs; Mute silences
    /// both until Unmute (during an ad, say) without touching the switches.
    /// </summary>
    public class Sounds : ISounds
    {
        /// <summary>
        /// A key that was never written reads as 1, so both switches start on.
        /// </summary>
        private const string SoundsEnabledKey = "Sounds.SoundsEnabled";
        private const string MusicEnabledKey = "Sounds.MusicEnabled";

        private AudioSource themeSource;
        private SoundsView view;
        /// <summary>
        /// Held only in memory and separate from the stored switches, so unmuting brings back
        /// whatever the switches say.
        /// </summary>
        private bool muted;
        private bool missingViewReported;

        public bool SoundsEnabled
        {
            get => PlayerPrefs.GetInt(SoundsEnabledKey, 1) == 1;
            set
            {
                PlayerPrefs.SetInt(SoundsEnabledKey, value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        public bool MusicEnabled
        {
            get => PlayerPrefs.GetInt(MusicEnabledKey, 1) == 1;
            set
            {
                PlayerPrefs.SetInt(MusicEnabledKey, value ? 1 : 0);
                PlayerPrefs.Save();
                UpdateThemeVolume();
            }
        }

        public void PlayTheme(AudioClip clip)
        {
            AudioSource source = ThemeSource;
            // When the same clip is already playing, returning here keeps it from starting over.
            if (source.clip == clip && source.isPlaying)
                return;

            source.clip = clip;
            source.loop = true;
            // The volume is set before Play so that a muted or switched-off theme starts silent.
            UpdateThemeVolume();
            source.Play();
        }

        public void PlaySound(AudioClip clip, float volume = 1, float delay = 0)
        {
            if (clip == null || muted || !SoundsEnabled)
                return;

            // A destroyed view compares equal to null in Unity, so the view of a newly loaded
            // scene is looked up again.
            if (view == null)
                view = Object.FindObjectOfType<SoundsView>();

            if (view == null || view.SoundPrefab == null)
            {
                // Said once, not on every tap.
                if (!missingViewReported)
                    Debug.LogWarning($"No SoundsView with a sound prefab in the scene: sounds such as {clip.name} are not played.");
                missingViewReported = true;
                return;
            }

            // Each sound gets its own instance under the view, so several sounds can overlap.
            SoundObject sound = Object.Instantiate(view.SoundPrefab, view.transform);
            sound.Play(clip, volume, delay);
        }

        public void Mute()
        {
            muted = true;
            UpdateThemeVolume();
        }

        public void Unmute()
        {
            muted = false;
            UpdateThemeVolume();
        }

        private AudioSource ThemeSource
        {
            get
            {
                if (themeSource == null)
                {
                    var holder = new GameObject("Theme");
                    Object.DontDestroyOnLoad(holder);
                    themeSource = holder.AddComponent<AudioSource>();
                }

                return themeSource;
            }
        }

        private void UpdateThemeVolume()
        {
            // The source is null until the first PlayTheme, which applies the volume itself.
            if (themeSource != null)
                themeSource.volume = MusicEnabled && !muted ? 1f : 0f;
        }
    }
}
