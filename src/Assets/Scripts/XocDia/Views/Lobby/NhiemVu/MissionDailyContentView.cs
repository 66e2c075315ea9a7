/*
 * Daily mission panel: when shown it requests the user's mission info, and the reply fills the
 * point progress text, the milestone bar, the mission list and the gift panel. Picking a milestone
 * shows its gifts; the gift panel's button sends that milestone's point value to claim it, and the
 * claim reply shows the server message and then rebuilds everything from its info. The Update
 * methods reload the info, and Instance lets other code reach the most recently awakened panel.
 */
using Assets.Scripts.XocDia.Controllers.Api.Mis;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu
{
    public class MissionDailyContentView : ViewBase
    {
        public static MissionDailyContentView Instance;
        private DailyMissionInfoApi _infoApi;
        private DailyMissionInfoResponse data;
        public GameObject effect, content;
        public TextMeshProUGUI tvDayProgress;
        public GameObject phanThuongContainer;
        public RectTransform list;
        public DailyMissionListView listView;
        public MissionPointController pointController;
        public GiftView giftView;
        /// <summary>
        /// Guards Show against repeat calls until Hide clears it.
        /// </summary>
        private bool showing;

        private void Awake()
        {
            MissionDailyContentView.Instance = this;
        }

        private DailyMissionApi _api;

        private void initApi()
        {
            if (_api == null)
            {
                _api = new DailyMissionApi();
                _api.attachViewBase(this);
                // Assignment rather than += keeps exactly one handler on each API object.
                _api.handler = OnDailyMissionResponse;
            }
        }

        private void OnDailyMissionResponse(DailyMissionResponse response)
        {
            Debug.LogError("Show Notification");
            DialogManager.ShowNotification(response.message);
            DailyMissionInfoResponse(response.info);
        }

        void initInfoApi()
        {
            if (_infoApi == null)
            {
                _infoApi = new DailyMissionInfoApi();
                _infoApi.attachViewBase(this);
                _infoApi.handler = DailyMissionInfoResponse;
            }
        }

        /// <summary>
        /// showing is set right away, not only in the completion callback, so a second Show during
        /// the transition is ignored.
        /// </summary>
        public override void Show(UnityAction callback = null)
        {
            if (!showing)
            {
                base.Show(() =>
                {
                    if (callback != null)
                    {
                        callback();
                    }
                    showing = true;
                    loadData();
                });
                showing = true;
            }

        }

        /// <summary>
        /// Hides the list and gift panel directly instead of calling base.Hide, passing callback on
        /// to the list view.
        /// </summary>
        public override void Hide(UnityAction callback = null)
        {
            listView.Hide(callback);
            giftView.Hide();
            showing = false;
        }

        /// <summary>
        /// The loading effect replaces the content until DailyMissionInfoResponse arrives.
        /// </summary>
        private void loadData()
        {
            initInfoApi();
            _infoApi.sendRequest(ClientConfigs.User.userId);
            effect.SetActive(true);
            content.SetActive(false);

        }

        void DailyMissionInfoResponse(DailyMissionInfoResponse infoResponse)
        {
            this.data = infoResponse;
            this.tvDayProgress.text = infoResponse.currentPoint + "/" + infoResponse.maxPoint + " điểm kèo ngày";
            // Lays out milestones at each multiple of 10 up to maxPoint, with OnPointSelected as
            // the icon click handler.
            this.pointController.setUp(infoResponse.currentPoint, infoResponse.maxPoint, infoResponse.points, this.OnPointSelected);
            this.listView.gameObject.SetActive(true);
            this.listView.SetData(infoResponse.missions);
            this.effect.SetActive(false);
            this.content.SetActive(true);
            // The gift panel opens on the milestone whose point equals maxPoint; without one it is
            // hidden.
            OnPointSelected(infoResponse.maxPoint);
        }

        private void OnPointSelected(int arg0)
        {
            Point point = GetPointFromIndex(arg0);
            if (point != null)
            {
                this.giftView.setTitle(point.point);
                this.giftView.bind(point.gifts, 0);
                this.giftView.setBtnEnable(point.status);
                this.giftView.setGiftPoint(point);
                this.giftView.callback = this.OnPointClick;
            }
            else
            {
                this.giftView.Hide();
            }
        }

        private void OnPointClick(Point arg0)
        {
            initApi();
            Debug.LogError("Send mission");
            _api.sendRequest(ClientConfigs.User.userId, arg0.point);
        }

        /// <summary>
        /// Matches a milestone by its point value, not its position, returning the first match or
        /// null; data must already be loaded since data.points is read directly.
        /// </summary>
        private Point GetPointFromIndex(int arg0)
        {
            int count = data.points.Count;
            for (int i = 0; i < count; i++)
            {
                Point point = data.points[i];
                if (point.point == arg0)
                {
                    return point;
                }
            }

            return null;
        }

        public void UpdateDailyCashIn()
        {
            loadData();
        }

        public void UpdateFBShare()
        {
            loadData();
        }

        public void UpdateFBInvite()
        {
            loadData();
        }
    }
}
