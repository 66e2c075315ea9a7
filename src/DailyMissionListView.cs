/*
 * Mission list whose rows are replaced only through SetData; OnLoadData fetches nothing.
 */
using System.Collections.Generic;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;


public class DailyMissionListView : ContentLoaderBaseView<Mission, DailyMissionItemView>
{

    public void SetData(List<Mission> missions)
    {
        RemoveAll(() => OnResponse(missions));
    }

    public override void OnLoadData()
    {

    }
}
