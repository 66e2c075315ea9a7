namespace Assets.Scripts.XocDia.Views.Lobby
{
    public static class LobbyViewContentType
    {
        /// <summary>
        /// Index of a content page of LobbyViewManager.SetContentActive.
        /// </summary>
        public enum ViewContentType
        {
            // The cash-in page, also opened with 9 by BottomPanelView.ShowCashInView.
            PHUONG_THUC_THANH_TOAN = 9
        }
    }
}
