/*
 * Keeps the run's score, the best score, currency and a running time bonus, loading best and
 * currency from Storage in Reset and writing them back in Save. OnMenu and OnGame choose between
 * saving, resetting or counting down reset depending on controller.p. During play, UpdateGame adds
 * one point per unpaused update and grows the time bonus. Character starts that bonus through
 * OnTimeStart and pays it out through OnTimeFinish when it lands. Every change ends in UpdateData,
 * which refreshes the currency text and the game screen.
 */
using System;
using DG.Tweening;
using Telretor.Application.Entities;
using Telretor.Audio;
using Telretor.Entities;
using Telretor.Platform;
using UnityEngine;

namespace Telretor.Application {
    public class Counter : Entity {
        [HeaderAttribute("Game references")]
        public Node currency;
        public Texts texts;
        [HideInInspector]
        public Values values;
        [HideInInspector]
        public int reset;

        protected override void OnStart() {
            Reset();
        }

        /// <summary>
        /// When controller.p is GAME this saves first, because Reset reloads best and currency from
        /// Storage and would otherwise drop this run's gains.
        /// </summary>
        public virtual void OnMenu() {
            switch (controller.p) {
                case Controller.State.GAME:
                    Save();
                    break;
            }

            Reset();
            reset = 2;
        }

        /// <summary>
        /// From MENU or FINISH the values are reloaded and reset is set to 2; from REVIVE the score
        /// is kept and reset drops by one, so two revives in a row take it from 2 to 0.
        /// </summary>
        public virtual void OnGame() {
            switch (controller.p) {
                case Controller.State.MENU:
                case Controller.State.FINISH:
                    Reset();
                    break;
            }

            switch (controller.p) {
                case Controller.State.MENU:
                case Controller.State.FINISH:
                    reset = 2;
                    break;
                case Controller.State.REVIVE:
                    reset--;
                    break;
            }
        }

        public virtual void OnFinish() {
            Save();
        }

        public virtual void OnRevive() {
            Save();
        }

        public virtual void OnStore() {
        }

        public virtual void OnRent() {
        }

        public virtual void OnMore() {
        }

        public virtual void OnWheel() {
        }

        public virtual void OnCapture() {
        }

        public virtual void OnPromotion() {
        }

        /// <summary>
        /// Points count only while controller.state is GAME. OnBest runs once per run, the first
        /// time current passes best, since update stays true until Reset. Example: best 50, current
        /// 48, value 5 gives 53 and calls OnBest, then best becomes 53; a later call skips OnBest.
        /// </summary>
        public virtual void OnScore(int value = 1) {
            switch (controller.state) {
                case Controller.State.GAME:
                    values.score.current += value;

                    if (!values.score.update && values.score.current > values.score.best) {
                        OnBest();
                    }

                    values.score.best = Math.Max(values.score.current, values.score.best);
                    UpdateData();
                    controller.controllers.mission.OnScore(value);
                    break;
            }
        }

        public virtual void OnCurrency(int value = 1) {
            values.currency += value;
            currency.Sequence(currency.Scale(0.1, 1.1).SetEase(Ease.OutSine), currency.Scale(0.1, 1).SetEase(Ease.InSine));
            UpdateData();
        }

        /// <summary>
        /// OnTimeFinish runs first so any bonus still running is paid out before the counter
        /// restarts at 1.
        /// </summary>
        public virtual void OnTimeStart() {
            OnTimeFinish();
            values.time = 1;
            controller.screens.game.OnTimeStart();
        }

        /// <summary>
        /// Acts only on a running bonus. It shows the bonus as a floating text that pops to 1.5,
        /// shrinks to 0.8, fades and destroys itself, then adds the bonus to the score and clears
        /// it.
        /// </summary>
        public virtual void OnTimeFinish() {
            if (values.time > 0) {
                texts.time.Create();
                texts.time.StopTweens();
                texts.time.SetFade(1);
                texts.time.SetScale(1);
                texts.time.SetRotation(Math.Random(-5d, 5d));
                texts.time.SetData(values.time);
                texts.time.Spawn(texts.time.Sequence(texts.time.Scale(0.1, 1.5), texts.time.Scale(0.15, 0.8), texts.time.Fade(0.3, 0), texts.time.Finish(delegate {
                    texts.time.Destroy();
                })));
                OnScore(values.time);
                values.time = 0;
                controller.screens.game.OnTimeFinish();

                if (Math.Probably(50)) {
                    controller.environment.UpdateColor();
                }
            }
        }

        public virtual void OnLose() {
            OnTimeFinish();
            texts.time.Destroy();
            Save();
        }

        /// <summary>
        /// This runs before best is raised, so environment.OnBest is skipped when the stored best
        /// was 0, as in a first game.
        /// </summary>
        protected virtual void OnBest() {
            values.score.update = true;

            if (values.score.best > 0) {
                controller.environment.OnBest();
            }
        }

        public virtual void Reset() {
            values.score.update = false;
            values.score.current = 0;
            values.score.best = Storage.GetInt("values.score.best");
            values.currency = Storage.GetInt("values.currency");
            UpdateData();
        }

        public virtual void Save() {
            Storage.SetInt("values.score.best", values.score.best);
            Storage.SetInt("values.currency", values.currency);

            // The leaderboard is sent only when a new best was reached since the last Reset.
            if (values.score.update) {
                Services.UpdateLeaderboard(0, values.score.best);
            }

            Storage.Save();
        }

        public virtual void UpdateMenu() {
        }

        public virtual void UpdatePrepare() {
        }

        /// <summary>
        /// The bonus grows in step with the score, so a bonus started at 1 pays 31 after 30
        /// updates.
        /// </summary>
        public virtual void UpdateGame() {
            if (!controller.IsPause()) {
                OnScore(1);

                if (values.time > 0) {
                    values.time++;
                }

                UpdateData();
            }
        }

        public virtual void UpdateFinish() {
        }

        public virtual void UpdateRevive() {
        }

        public virtual void UpdateStore() {
        }

        public virtual void UpdateRent() {
        }

        public virtual void UpdateMore() {
        }

        public virtual void UpdateWheel() {
        }

        public virtual void UpdateCapture() {
        }

        public virtual void UpdatePromotion() {
        }

        public virtual void UpdateData() {
            texts.currency.SetData(values.currency);
            controller.screens.game.UpdateData();
        }

        public struct Values {
            public Score score;
            public int time;
            public int games;
            public int currency;
        }

        public struct Score {
            public int current;
            public int best;
            public bool update;
        }

        [Serializable]
        public struct Texts {
            public Text currency;
            public Text time;
        }
    }
}
