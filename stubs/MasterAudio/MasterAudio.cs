// Stand-in for the DarkTonic MasterAudio plug-in (an audio device, not available here): records what would be played, plays nothing.
using System.Collections.Generic;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
        /// <summary>Stays null: the game treats a missing instance as sound off.</summary>
        public static MasterAudio Instance;

        /// <summary>Every sound asked for, as "group/variation", in order.</summary>
        public static readonly List<string> Played = new List<string>();

        /// <summary>Every sound group asked to stop, in order.</summary>
        public static readonly List<string> Stopped = new List<string>();

        public static string CurrentPlaylist;
        public static float PlaylistVolume = 1f;
        public static bool IsMuted;

        private static float masterVolume = 1f;
        private static float playlistMasterVolume = 1f;

        public static float MasterVolumeLevel
        {
            get { return masterVolume; }
            set { masterVolume = value; }
        }

        public static float PlaylistMasterVolume
        {
            get { return playlistMasterVolume; }
            set { playlistMasterVolume = value; }
        }

        public static bool PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
        {
            Played.Add(string.IsNullOrEmpty(variationName) ? sType : sType + "/" + variationName);
            return !IsMuted;
        }

        public static void StopAllOfSound(string sType)
        {
            Stopped.Add(sType);
        }

        public static void ChangePlaylistByName(string playlistName, bool playFirstClip = true)
        {
            CurrentPlaylist = playlistName;
        }

        public static void FadePlaylistToVolume(float targetVolume, float fadeTime)
        {
            PlaylistVolume = targetVolume;
        }

        public static void MuteEverything()
        {
            IsMuted = true;
        }

        public static void UnmuteEverything()
        {
            IsMuted = false;
        }
    }
}
