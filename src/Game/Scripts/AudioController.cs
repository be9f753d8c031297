/*
 * Keeps one audio player alive across scenes that plays music tracks and sound effects from two
 * inspector lists, matching entries by AudioKey. Each volume is the entry's own Volume times the
 * current profile's music or sound setting, or times 0.5 when there is no profile or its name is
 * empty. Refresh reapplies the profile settings to the three remembered entries. Initialize starts
 * the first gameplay track and a forest ambience, and PlayGameplayTracks then reschedules itself
 * with Invoke at the end of each clip to pick another random track. Win and loss sounds lower the
 * music to 30 percent for 2.5 seconds through TempVolume.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    public class AudioController : MonoBehaviour
    {
        [Space]
        [SerializeField] List<AudioObject> tracks;
        [Space]
        [SerializeField] List<AudioObject> sounds;
        [Space]
        [SerializeField] AudioObject blank;
        [Space]
        [HideInInspector] AudioObject currentTrack;
        [HideInInspector] AudioObject currentSound;
        [HideInInspector] AudioObject extraSound;
        [Space]
        [SerializeField] float tempVolume;

        private static AudioController instance;

        public static AudioController Instance { get => instance; set => instance = value; }
        public List<AudioObject> Tracks { get => tracks; set => tracks = value; }
        public List<AudioObject> Sounds { get => sounds; set => sounds = value; }
        public AudioObject Blank { get => blank; set => blank = value; }
        public AudioObject CurrentTrack { get => currentTrack; set => currentTrack = value; }
        public AudioObject CurrentSound { get => currentSound; set => currentSound = value; }
        public AudioObject ExtraSound { get => extraSound; set => extraSound = value; }
        public float TempVolume { get => tempVolume; set => tempVolume = value; }

        private void Awake()
        {
            // Other scripts reach the player only through Instance, so this Awake must have run
            // before any of them call it.
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        /// <summary>
        /// Called from Game.Initialize; every list entry is initialized before anything plays.
        /// </summary>
        public void Initialize()
        {
            for (int i = 0; i < Tracks.Count; i++)
            {
                Tracks[i].Initialize();
            }
            for (int i = 0; i < Sounds.Count; i++)
            {
                Sounds[i].Initialize();
            }

            // Clearing the slots makes the ?. in PlayTrack skip stopping on the first call.
            currentTrack = null;
            currentSound = null;


            PlayTrack(AudioKey.GameplayTrack1);
            PlayExtraSound(AudioKey.ForestSounds);

            // Invoke finds the method by its name string, so renaming PlayGameplayTracks breaks
            // this call silently; the delay equals the first clip's length so the next pick
            // happens as it ends.
            Invoke("PlayGameplayTracks", currentTrack.Source.clip.length);
        }

        /// <summary>
        /// Example: music volume 0.8 is saved in TempVolume, the profile value becomes 0.24 and
        /// Refresh applies it; 2.5 seconds later NormolizeVolume restores 0.8. A second win or loss
        /// during those seconds is ignored because TempVolume is no longer 0.
        /// </summary>
        void LoweVolume()
        {
            if (TempVolume == 0)
            {
                TempVolume = ProfilesController.Instance.CurrentProfile.ProfileData.MusicVolumeValue;
                ProfilesController.Instance.CurrentProfile.ProfileData.MusicVolumeValue *= 0.3f;

                Refresh();

                Invoke("NormolizeVolume", 2.5f);
            }
        }

        void NormolizeVolume()
        {
            ProfilesController.Instance.CurrentProfile.ProfileData.MusicVolumeValue = TempVolume;
            // Resetting to 0 lets the next win or loss lower the music again.
            TempVolume = 0;

            Refresh();
        }

        /// <summary>
        /// Only the first entry with the key plays, then the method returns; if no entry matches,
        /// the old track keeps playing. Example: Volume 0.6 with profile music 0.5 gives 0.3, and
        /// with no named profile also 0.6 × 0.5 = 0.3.
        /// </summary>
        public void PlayTrack(AudioKey key)
        {
            for (int i = 0; i < Tracks.Count; i++)
            {
                if (Tracks[i].Key == key)
                {
                    // Stops the previous track before the slot is overwritten, so only one track
                    // plays through this method at a time.
                    currentTrack?.Source?.Stop();

                    CurrentTrack = Tracks[i];
                    currentTrack.Source.volume = Tracks[i].Volume * (ProfilesController.Instance.CurrentProfile != null && ProfilesController.Instance.CurrentProfile.ProfileData.Name != string.Empty ? ProfilesController.Instance.CurrentProfile.ProfileData.MusicVolumeValue : 0.5f);
                    currentTrack.Source.Play(1);
                    return;
                }
            }
        }
        /// <summary>
        /// Unlike PlayTrack it does not return after a match: every entry with the key plays, and
        /// the last becomes CurrentSound. The previous sound is not stopped.
        /// </summary>
        public void PlaySound(AudioKey key)
        {
            for (int i = 0; i < Sounds.Count; i++)
            {
                if (Sounds[i].Key == key)
                {
                    if (Sounds[i].Key == AudioKey.LevelWon || Sounds[i].Key == AudioKey.LevelLost)
                    {
                        LoweVolume();
                    }

                    CurrentSound = Sounds[i];
                    currentSound.Source.volume = Sounds[i].Volume * (ProfilesController.Instance.CurrentProfile != null && ProfilesController.Instance.CurrentProfile.ProfileData.Name != string.Empty ? ProfilesController.Instance.CurrentProfile.ProfileData.SoundVolumeValue : 0.5f);
                    currentSound.Source.Play();
                }
            }
        }

        /// <summary>
        /// Same as PlaySound but stores the entry in ExtraSound, so an ambience started here keeps
        /// its own slot for Refresh.
        /// </summary>
        public void PlayExtraSound(AudioKey key)
        {
            for (int i = 0; i < Sounds.Count; i++)
            {
                if (Sounds[i].Key == key)
                {
                    if (Sounds[i].Key == AudioKey.LevelWon || Sounds[i].Key == AudioKey.LevelLost)
                    {
                        LoweVolume();
                    }


                    ExtraSound = Sounds[i];
                    extraSound.Source.volume = Sounds[i].Volume * (ProfilesController.Instance.CurrentProfile != null && ProfilesController.Instance.CurrentProfile.ProfileData.Name != string.Empty ? ProfilesController.Instance.CurrentProfile.ProfileData.SoundVolumeValue : 0.5f);
                    extraSound.Source.Play();
                }
            }
        }

        /// <summary>
        /// Checks only that a profile exists, without the name test, and stores nothing, so later
        /// Refresh calls leave this volume as set; StopSound stops it.
        /// </summary>
        public void PlayLoopSound(AudioKey key)
        {
            for (int i = 0; i < Sounds.Count; i++)
            {
                if (Sounds[i].Key == key)
                {
                    Sounds[i].Source.volume = Sounds[i].Volume * (ProfilesController.Instance.CurrentProfile != null ? ProfilesController.Instance.CurrentProfile.ProfileData.SoundVolumeValue : 0.5f);
                    Sounds[i].Source.Play();
                }
            }
        }

        /// <summary>
        /// Stops every track with the key, whether or not it is CurrentTrack.
        /// </summary>
        public void StopTrack(AudioKey key)
        {
            for (int i = 0; i < Tracks.Count; i++)
            {
                if (Tracks[i].Key == key)
                {
                    Tracks[i].Source.Stop();
                }
            }
        }

        public void StopSound(AudioKey key)
        {
            for (int i = 0; i < Sounds.Count; i++)
            {
                if (Sounds[i].Key == key)
                {
                    Sounds[i].Source.Stop();
                }
            }
        }

        public void PauseTrack()
        {
            // The empty catch covers calls made while no track has been played yet.
            try
            {
                Instance.CurrentTrack.Source.Pause();
            }
            catch { }
        }

        public void ResumeTrack()
        {
            try
            {
                Instance.CurrentTrack.Source.UnPause();
            }
            catch { }
        }

        /// <summary>
        /// Each assignment has its own try, so a null slot or missing profile skips only that line;
        /// unlike the Play methods there is no 0.5 fallback.
        /// </summary>
        public void Refresh()
        {
            try
            {
                currentTrack.Source.volume = currentTrack.Volume * ProfilesController.Instance.CurrentProfile.ProfileData.MusicVolumeValue;
            }
            catch { }
            try
            {
                currentSound.Source.volume = currentSound.Volume * ProfilesController.Instance.CurrentProfile.ProfileData.SoundVolumeValue;
            }
            catch { }
            try
            {
                extraSound.Source.volume = extraSound.Volume * ProfilesController.Instance.CurrentProfile.ProfileData.SoundVolumeValue;
            }
            catch { }
        }

        private void PlayGameplayTracks()
        {
            // The int overload of Random.Range excludes its maximum, so index 0 is never picked;
            // with 4 tracks b is 1, 2 or 3.
            int b = UnityEngine.Random.Range(1, Tracks.Count);
            // The key comparison uses Tracks[b], but the track played is chosen by b alone in the
            // switch.
            if (currentTrack.Key != Tracks[b].Key)
            {
                switch (b)
                {
                    case 1:
                        PlayTrack(AudioKey.GameplayTrack1);
                        break;
                    case 2:
                        PlayTrack(AudioKey.GameplayTrack2);
                        break;
                    case 3:
                        PlayTrack(AudioKey.GameplayTrack3);
                        break;
                    default:
                        break;
                }
                // Rescheduled only after a different track started; a b above 3 plays nothing here
                // and the wait uses the still-current clip's length.
                Invoke("PlayGameplayTracks", currentTrack.Source.clip.length);
            }
            else
            {
                // Same track as now: pick again at once instead of waiting.
                PlayGameplayTracks();
            }
        }
    }
}
