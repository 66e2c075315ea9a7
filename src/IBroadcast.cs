/// <summary>
/// Marks a message type that is sent to listeners through BroadcastManager.
/// </summary>
public interface IBroadcast
{
}
