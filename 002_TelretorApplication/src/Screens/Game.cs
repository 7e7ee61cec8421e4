using System;
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;

namespace Telretor.Application.Screens
{
    /// <summary>
    /// In-game HUD: the score, the pause button, the perfect-landing badge and the airtime mark.
    /// </summary>
    public class Game : Screen
    {

        // References -----------------------------------------------------------------------------

        [Header("Game references")]
        public Buttons buttons;
        public Texts texts;

        public Node perfect;
        public Node time;

        // Structures -----------------------------------------------------------------------------

        [Serializable]
        public struct Buttons
        {
            public Button pause;
        }

        [Serializable]
        public struct Texts
        {
            public Text score;
        }

        // Callbacks ------------------------------------------------------------------------------

        public override void OnShow()
        {
            base.OnShow();

            texts.score.Create();
            UpdateData();
        }

        public override void OnHide()
        {
            base.OnHide();

            texts.score.Destroy();
            buttons.pause.Destroy();
            perfect.Destroy();
            time.Destroy();
        }

        /// <summary>
        /// The badge pops up and fades out on each perfect landing.
        /// </summary>
        public virtual void OnPerfect()
        {
            perfect.Create();
            perfect.StopTweens();
            perfect.SetFade(1);
            perfect.SetScale(0);
            perfect.Sequence(
                perfect.Scale(0.2, 1).SetEase(Ease.OutSine),
                perfect.Fade(0.3, 0),
                perfect.Finish(() =>
                {
                    perfect.Destroy();
                })
            );
        }

        public virtual void OnTimeStart()
        {
            time.Create();
        }

        public virtual void OnTimeFinish()
        {
            time.Destroy();
        }

        /// <summary>
        /// Pauses the round behind the tutorial; the next touch resumes it, as after a revive.
        /// </summary>
        public virtual void OnPause()
        {
            buttons.pause.SetInteractions(false);
            buttons.pause.Destroy();

            controller.ChangeState(Controller.State.PREPARE);
            controller.Pause();
        }

        public virtual void UpdateData()
        {
            texts.score.SetData(controller.counter.values.score.current);
        }
    }
}
