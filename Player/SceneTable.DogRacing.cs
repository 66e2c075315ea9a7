// The Player's scene table: the "DogRacing" scene (bundle scene_dogracing). DogRacingView with the betting table (six
// dog cages of three place slots each, the couple panel, the dog profile), the money bar and the racing track (the
// racing clip with its gate-opening event, six running dogs, the time bar and the photo flash, the finish pop-up).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class SceneTable
    {
        static partial void DogRacing(string scene)
        {
            if (scene == null)
            {
                Size("DogCageItemView.lstDogCageBet", 3);
                Size("DogCageBetItemView.lstChipSprite", 6);
                Size("DogProfileView.lstDog", 6);
                Size("DogProfileView.lstIconIndex", 6);
                return;
            }

            if (scene != "DogRacing") return;
            Root("DialogManager", typeof(DialogManager));
            var canvas = Root("DogRacingCanvas");
            var view = Add<DogRacingView>(canvas, "DogRacingView");
            var go = view.gameObject;

            // Betting: the single (place) table with the cages, the couple table, the profile, help and top.
            view.objUIBet = Child(go, "objUIBet");
            view.objBetSingle = Child(view.objUIBet, "objBetSingle");
            view.lstDogCage = new List<DogCageItemView>();
            for (int i = 0; i < 6; i++)
            {
                var cage = Add<DogCageItemView>(view.objBetSingle, "DogCage" + i);
                cage.dogStatsGraph = Add<StatsGraphView>(cage.gameObject, "dogStatsGraph");
                view.lstDogCage.Add(cage);
            }
            view.objBetCouple = Child(view.objUIBet, "objBetCouple");
            view.objBetCouple.SetActive(false);
            view.dogProfileView = Add<DogProfileView>(view.objUIBet, "DogProfileView");
            view.dogProfileView.gameObject.SetActive(false);
            view.objHelp = Child(view.objUIBet, "objHelp");
            view.objHelp.SetActive(false);
            view.objTop = Child(view.objUIBet, "objTop");
            view.objTop.SetActive(false);
            view.objBtnBetNormal = Child(view.objUIBet, "objBtnBetNormal");
            view.objBtnBetNormal.SetActive(false);
            view.objBtnBetCouple = Child(view.objUIBet, "objBtnBetCouple");

            // Money: Ring shown first, with the button that switches to Xu.
            view.objBtnPlayByMoney = Child(go, "objBtnPlayByMoney");
            view.objBtnPlayByMoney.SetActive(false);
            view.objBtnPlayByMoneyK = Child(go, "objBtnPlayByMoneyK");
            view.objTotalMoney = Child(go, "objTotalMoney");
            view.txtMoney = Add<Text>(view.objTotalMoney, "txtMoney");
            view.objTotalMoneyK = Child(go, "objTotalMoneyK");
            view.txtMoneyK = Add<Text>(view.objTotalMoneyK, "txtMoneyK");
            view.objTotalMoneyK.SetActive(false);

            // Racing: hidden until a race starts.
            view.objUIRacing = Child(go, "objUIRacing");
            view.objUIRacing.SetActive(false);
            view.UIDogRacing = Add<UIDogRacing>(view.objUIRacing, "UIDogRacing");
            view.UIDogRacing.takePhotoEffect = Add<Image>(view.UIDogRacing.gameObject, "takePhotoEffect");
            view.UIDogRacing.takePhotoEffect.gameObject.SetActive(false);
            var racing = Child(view.objUIRacing, "animRacing", typeof(Animator), typeof(DogRacingAnimEvent));
            view.animRacing = racing.GetComponent<Animator>();
            racing.GetComponent<DogRacingAnimEvent>().dogRacingView = view;
            view.animClipRacing = new AnimationClip { name = "Racing", length = 12 };
            view.lstDogRacingAnim = new List<Animator>();
            for (int i = 0; i < 6; i++)
            {
                var dog = Add<Animator>(racing, "Dog" + i);
                dog.transform.localPosition = new Vector3(-400, 60 - i * 24, 0);
                view.lstDogRacingAnim.Add(dog);
            }

            view.finishPopUp = Add<UIPopUp>(go, "finishPopUp");
            var finished = Add<Text>(view.finishPopUp.gameObject, "txtFinish");
            finished.text = "Kết thúc cuộc đua";
        }
    }
}
