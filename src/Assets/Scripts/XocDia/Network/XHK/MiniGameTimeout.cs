namespace Assets.Scripts.XocDia.Network.XHK
{
    /// <summary>
    /// Pushed when the server closes an idle mini game for the user; gameId names the game
    /// ("xhk", "xes", ...).
    /// </summary>
    public class MiniGameTimeout
    {
        public string gameId { get; set; }
    }
}
