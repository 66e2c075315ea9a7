namespace Assets.Scripts.Core.Network
{
    /// <summary>
    /// Connection state kept by NetworkProcessor; CONNECTED once the key exchange (and session
    /// restore, if any) is done.
    /// </summary>
    public enum NetWorkState
    {
        STOP,
        CONNECTING,
        CONNECTED
    }
}
