/*
 * Mutes the playlist by fading it to zero while enabled, restoring it when disabled.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class StopPlaylistSound : MonoBehaviour
{
    private void OnEnable ()
    {
        MasterAudio.FadePlaylistToVolume(0,1);
    }

    void OnDisable ()
    {
        MasterAudio.FadePlaylistToVolume(1, 1);
    }
}
