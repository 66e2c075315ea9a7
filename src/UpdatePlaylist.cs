/*
 * Switches MasterAudio to EnablePlaylist at its own master volume while enabled, and to
 * DisablePlaylist when disabled.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class UpdatePlaylist : MonoBehaviour
{
    public string EnablePlaylist;
    public string DisablePlaylist;
    public float EnableMasterPlaylistVolume = 1;

    private void OnEnable ()
    {
        MasterAudio.ChangePlaylistByName(EnablePlaylist, true);
        MasterAudio.PlaylistMasterVolume = EnableMasterPlaylistVolume;
    }

    private void OnDisable()
    {
        MasterAudio.ChangePlaylistByName(DisablePlaylist, true);
        // Resets to full volume, whatever the volume was before the object was enabled.
        MasterAudio.PlaylistMasterVolume = 1;
    }
}
