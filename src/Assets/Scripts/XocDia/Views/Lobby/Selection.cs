namespace Assets.Scripts.XocDia.Views.Lobby
{
    /// <summary>
    /// A selectable tab; it reports its own changes through the SelectionChange callback.
    /// </summary>
    public interface Selection
    {
        void setSelected(bool select);

        void setSelectionChange(SelectionChange callback);
    }

    public delegate void SelectionChange(Selection selection);

    /// <summary>
    /// Maps a tab index to the index of the content it shows.
    /// </summary>
    public delegate int DispatchIndexing(int index);

    public delegate void InitOnAwake();
}
