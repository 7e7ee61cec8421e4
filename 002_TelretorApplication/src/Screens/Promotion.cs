/*
 * Daily reward screen. OnShow checks the stored "promotion.time" timestamp to decide whether a new
 * claim is due, advances or resets the stored day index in a 1-to-7 cycle, and creates the seven
 * element nodes. CustomShow fades in the environment background and slides this screen's
 * background in from one controller width away. OnComplete later reveals a confirm button, and
 * OnClose hides the screen and picks the next controller state from controller.p. GetIndex and
 * State expose the current day and whether a claim is due.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Telretor.Entities;

namespace Telretor.Application.Screens
{
    public class Promotion : Screen
    {

        // Attributes -----------------------------------------------------------------------------

        protected int index;

        // References -----------------------------------------------------------------------------

        [Header("Promotion references")]
        public Buttons buttons;
        public Texts texts;

        public Node background;
        public Node element1;
        public Node element2;
        public Node element3;
        public Node element4;
        public Node element5;
        public Node element6;
        public Node element7;

        // Structures -----------------------------------------------------------------------------

        [Serializable]
        public struct Buttons
        {
            public Button close;
        }

        [Serializable]
        public struct Texts
        {
        }

        // Callbacks ------------------------------------------------------------------------------

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroyed()
        {
            base.OnDestroyed();
        }

        public override void OnShow()
        {
            base.OnShow();
            // A claim counts only when HoursElapsedSince reports 24 hours since the last one;
            // otherwise index and storage are left as they were. Each counted claim rewrites the
            // timestamp.
            if (Times.HoursElapsedSince("promotion.time", 24))
            {
                // A gap of 48 hours or more restarts at day 1, while 24 to 48 hours continues the
                // streak. Example: with stored index 3, a show 30 h later gives 4 and one 50 h
                // later gives 1; stored 7 at 30 h gives 8, which wraps below.
                if (Times.HoursElapsedSince("promotion.time", 48))
                {
                    Storage.SetInt("promotion.time", Times.Now());
                    index = 1;
                }
                else 
                {
                    Storage.SetInt("promotion.time", Times.Now());
                    index = Storage.GetInt("promotion.index") + 1;
                }
                // Past day 7 the cycle wraps to 1, and 1 is stored, so the next continuing claim
                // gives day 2.
                if (index >= 8)
                {
                    index = 1;
                    Storage.SetInt("promotion.index", index); 
                    Storage.Save();
                }
                else
                {
                    Storage.SetInt("promotion.index", index); 
                    Storage.Save();
                }
            }
            // The elements are created on every show, whether or not a claim was counted.
            element1.Create();
            element2.Create();
            element3.Create();
            element4.Create();
            element5.Create();
            element6.Create();
            element7.Create();
        }

        public override void OnHide()
        {
            base.OnHide();
            element1.Destroy();
            element2.Destroy();
            element3.Destroy();
            element4.Destroy();
            element5.Destroy();
            element6.Destroy();
            element7.Destroy();
        }

        // Override -------------------------------------------------------------------------------

        public override bool CustomShow()
        {
            controller.environment.background.Sequence(
                controller.environment.background.Fade(0.5f, 1.0f)
            );

            // Objects creation
            Create();
            // OnShow runs at once here, before any animation, unlike screens that defer it to a
            // fade callback, so index is already set when CustomShow returns.
            OnShow();
            background.Create();

            // Background
            background.SetFade(1.0f);
            // The panel starts one controller width to the side at full opacity and springs to its
            // resting position over 1 s.
            background.SetPosition(controller.GetWidth(), 0.0f);
            background.Sequence(
                background.Move(1.0f, 0.0f, 0.0f, 0.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
            );

            return true;
        }

        public override bool CustomHide()
        {
            // OnHide runs first, so the seven elements vanish at once while the background fades
            // out over 0.5 s and moves away by the controller's height over 1 s; Destroy waits for
            // the move, the longer of the two.
            OnHide();

            // Background
            background.Spawn(
                background.Sequence(
                    background.Fade(0.5f, 0.0f)
                ),
                background.Sequence(
                    background.Move(1.0f, 0.0f, controller.GetHeight(), 0.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f),
                    background.Finish(() =>
                    {
                       Destroy();
                    })
                )
            );
            // The close button is disabled before its exit so it cannot fire OnClose again; it
            // then drops 100 units and fades out over 0.2 s.
            buttons.close.SetInteractions(false);

            // Complete
            buttons.close.StopTweens();
            buttons.close.Spawn(
                buttons.close.Sequence(
                    buttons.close.MoveBy(0.2f, 0.0f, -100.0f).SetEase(Ease.InElastic, 0.0f, 0.6f)
                ),
                buttons.close.Sequence(
                    buttons.close.Fade(0.2f, 0.0f).SetEase(Ease.InElastic, 0.0f, 0.6f)
                )
            );

            return true;
        }

        // Callbacks ------------------------------------------------------------------------------

        public virtual void OnComplete()
        {

            // Background
            background.Sequence(
                background.Delay(3.0f),
                background.Move(1.0f, 0.0f, 100.0f, 0.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
            );

            // Complete
            buttons.close.Create();
            // The confirm button is reset to invisible at (0, 100) and relabelled. After 3.25 s, a
            // quarter second after the background's 3 s delay ends, it rises 200 units to y=300
            // while fading in; it is interactive from the start, even while still transparent.
            buttons.close.SetFade(0.0f);
            buttons.close.SetPosition(0.0f, 100.0f);
            buttons.close.SetInteractions(true);
            buttons.close.gameObject.GetComponentInChildren<Text>().SetText("确认");
            // The log and showAD(9) fire as soon as OnComplete is called, not after the 3.25 s
            // reveal.
            GGManager.Log("领取签到奖励后（领完奖励的界面）");
            GGManager.showAD(9);
            buttons.close.Spawn(
                buttons.close.Sequence(
                    buttons.close.Delay(3.25f),
                    buttons.close.MoveBy(0.6f, 0.0f, 200.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
                ),
                buttons.close.Sequence(
                    buttons.close.Delay(3.25f),
                    buttons.close.Fade(0.6f, 1.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
                )
            );
        }

        public virtual void OnClose()
        {
            Hide( () => 
            {
                // The next state is chosen after the hide finishes: GAME and REVIVE lead to
                // FINISH, MENU returns to MENU, and any other value of controller.p goes to NONE.
                switch (controller.p)
                {
                    case Controller.State.GAME:
                    case Controller.State.REVIVE: controller.ChangeState(Controller.State.FINISH); break;
                    case Controller.State.MENU: controller.ChangeState(Controller.State.MENU); break;
                    default: controller.ChangeState(Controller.State.NONE); break;
                }
            });
        }

        // Functions ------------------------------------------------------------------------------

        public virtual int GetIndex()
        {
            // Returns the day computed by the last counted OnShow, or the field's default 0 if
            // nothing has set it.
            return index;
        }

        public virtual bool State()
        {
            // Uses the same 24-hour check as OnShow, so it tells whether the next show would count
            // a new claim; it only reads the timestamp and never changes it.
            return Times.HoursElapsedSince("promotion.time", 24);
        }

    }
}
