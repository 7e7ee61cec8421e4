/*
 * Runs a prize-wheel screen that offers a free spin once the stored wait is over and further spins
 * after an ad. CustomShow lays out and animates the parts, choosing from the stored "wheel.time"
 * either the free-spin layout (action1, wheel at y 50) or the wait layout (action2, counter, wheel
 * at y 100). The background's fade-in then calls OnShow, which starts the free spin at once if it
 * is due. A spin goes from OnAction1 or OnAction2 to OnWheelStart, then to wheel.OnAction, whose
 * callback OnWheelFinish shows the prize popup and brings back the wait layout. "wheel.time" is
 * the persisted value the screen reads on show and writes when a spin starts.
 */
namespace Telretor.Application.Screens
{
    using System;
    using UnityEngine;
    using DG.Tweening;
    using Entities;
    using Telretor.Entities;
    using Misc;
    using Platform;

    public class Wheel : Screen
    {
        // components

        [System.Serializable]
        public struct Buttons
        {
            public Button close;
            /// <summary>
            /// action1 starts the free spin and action2 asks for an ad first; CustomShow builds
            /// only one of the two, depending on whether the wait is over.
            /// </summary>
            public Button action1;
            public Button action2;
        }

        [System.Serializable]
        public struct Texts
        {
            public Text title;
        }

        // components

        [Header("Wheel references")]
        public Buttons buttons;
        public Texts texts;

        [Header("Wheel references")]
        public Node background;
        public Node decoration;
        /// <summary>
        /// The counter appears only in the wait layout: it is placed at y 430, moved up by 100, and
        /// moved back down by 100 before it is destroyed.
        /// </summary>
        public Node counter;

        [Header("Wheel references")]
        public DisplayWheel wheel;

        // extenders

        public override void OnShow()
        {
            base.OnShow();
            GGManager.Log("点击“转盘”");
            GGManager.showAD(7);
            // Opening the screen spins once when the stored wait is over, so the free spin needs
            // no button press.
            if (Storage.GetInt("wheel.time") - Times.Now() <= 0)
            {
                // OnShow is called from the background fade's Finish callback in CustomShow, so
                // this spin begins only after the 0.2 s fade-in.
                OnAction1();
            }
        }

        public override void OnHide()
        {
            base.OnHide();

            // These are the parts whose presence depends on the wait state; CustomShow creates
            // them again on the next show.
            counter.Destroy();
            wheel.Destroy();

            buttons.action1.Destroy();
            buttons.action2.Destroy();
        }

        // tweens

        public override bool CustomShow()
        {
            // Express.

            Create();
            background.Create();

            background.SetFade(0d);
            // The Finish callback is the only place shown that calls OnShow, so the screen logic
            // waits for the background to appear.
            background.Sequence(background.Fade(0.2d, 1d), background.Finish(delegate
            {
                OnShow();
            }));

            decoration.Create();

            decoration.SetPosition(0d, 400d);
            // The decoration drops from y 400 to y 90 with an elastic ease.
            decoration.Sequence(decoration.Move(0.6d, 0d, 90d, 0d).SetEase(Ease.OutElastic, 0f, 0.6f));

            texts.title.Create();

            texts.title.SetPosition(0d, 90d);
            // The title starts at y 90 and moves by -245; the close button does the same, so the
            // two arrive together.
            texts.title.Sequence(texts.title.MoveBy(0.6d, 0d, -245d).SetEase(Ease.OutElastic, 0f, 0.6f));

            // Actions

            buttons.close.Create();

            buttons.close.SetPosition(110d, 90d);
            buttons.close.Sequence(buttons.close.MoveBy(0.6d, 0d, -245d).SetEase(Ease.OutElastic, 0f, 0.6f), buttons.close.Finish(delegate
            {
                // Close becomes clickable only after its entry tween ends, so it cannot be pressed
                // mid-animation.
                buttons.close.SetInteractions(true);
            }));

            // Counter

            if (Storage.GetInt("wheel.time") - Times.Now() <= 0)
            {
                // This is the same check as OnShow. For example, a stored time of 1000 and a
                // current time of 1200 give -200, so the free-spin layout is built.
                buttons.action1.Create();

                buttons.action1.SetFade(0d);
                buttons.action1.SetPosition(0d, 150d);

                buttons.action1.SetInteractions(true);

                // Spawn runs both sequences together: the button rises from y 150 to 350 while
                // fading from 0 to 1 over 0.6 s.
                buttons.action1.Spawn(
                    buttons.action1.Sequence(buttons.action1.MoveBy(0.6d, 0d, 200d).SetEase(Ease.OutElastic, 0f, 0.6f)),
                    buttons.action1.Sequence(buttons.action1.Fade(0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f))
                );

                // Wheel

                wheel.Create();

                // The wheel sits at y 50 in this layout and at y 100 in the wait layout; OnReset
                // and OnWheelFinish move it between these two heights.
                wheel.SetPosition(0d, 50d);
                wheel.SetScale(0d);
                // The wheel grows from scale 0 to 1 in 0.1 s.
                wheel.Sequence(wheel.Scale(0.1d, 1d));
            }
            else
            {
                buttons.action2.Create();

                buttons.action2.SetFade(0d);
                buttons.action2.SetPosition(0d, 150d);

                buttons.action2.SetInteractions(true);

                buttons.action2.Spawn(
                    buttons.action2.Sequence(buttons.action2.MoveBy(0.6d, 0d, 200d).SetEase(Ease.OutElastic, 0f, 0.6f)),
                    buttons.action2.Sequence(buttons.action2.Fade(0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f))
                );

                // Counter

                {
                    counter.Create();

                    counter.SetFade(0d);
                    counter.SetPosition(0d, 430d);

                    counter.Spawn(
                        counter.Sequence(counter.MoveBy(0.6d, 0d, 100d).SetEase(Ease.OutElastic, 0f, 0.6f)),
                        counter.Sequence(counter.Fade(0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f))
                    );
                }

                // Wheel

                {
                    wheel.Create();

                    wheel.SetPosition(0.0d, 100.0d);
                    wheel.SetScale(0.0d);
                    wheel.Sequence(wheel.Scale(0.1d, 1d));
                }
            }

            // Labels are set after all parts are created.
            patchUI();

            return true;
        }

        public override bool CustomHide()
        {
            return false;
        }

        /// <summary>
        /// Puts the screen back into the free-spin layout. The wheel goes to y 50, the counter and
        /// action2 leave in 0.2 s, and action1 enters after a 0.5 s delay so it does not overlap
        /// their exit.
        /// </summary>
        public virtual void OnReset()
        {
            // Wheel

            wheel.Sequence(wheel.Move(0.6d, 0d, 50d, 0d).SetEase(Ease.OutElastic, 0f, 0.6f));

            // Counter

            counter.StopTweens();
            // StopTweens first, so the exit tween starts from wherever the entry tween left the
            // counter; the Finish callback destroys the counter.
            counter.Spawn(
                counter.Sequence(counter.MoveBy(0.2d, 0d, -100d).SetEase(Ease.InElastic, 0f, 0.6f), counter.Finish(delegate
                {
                    counter.Destroy();
                }), counter.Name("animation")),
                counter.Sequence(counter.Fade(0.2d, 0d).SetEase(Ease.InElastic, 0f, 0.6f), counter.Name("animation"))
            );

            // Action 2

            buttons.action2.SetInteractions(false);
            buttons.action2.StopTweens();
            buttons.action2.Spawn(
                buttons.action2.Sequence(buttons.action2.MoveBy(0.2d, 0d, -100d).SetEase(Ease.InElastic, 0f, 0.6f)),
                buttons.action2.Sequence(buttons.action2.Fade(0.2d, 0d).SetEase(Ease.InElastic, 0f, 0.6f))
            );

            // Action 1

            buttons.action1.Create();

            buttons.action1.SetFade(0d);
            buttons.action1.SetPosition(0d, 150d);

            buttons.action1.SetInteractions(true);

            buttons.action1.Spawn(
                buttons.action1.Sequence(buttons.action1.Delay(0.5d), buttons.action1.MoveBy(0.6d, 0d, 200d).SetEase(Ease.OutElastic, 0f, 0.6f)),
                buttons.action1.Sequence(buttons.action1.Delay(0.5d), buttons.action1.Fade(0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f))
            );

            patchUI();
        }

        // handles

        protected virtual void OnWheelStart()
        {
            // Clears the screen for a spin: close and both action buttons are disabled before
            // their exit tweens, so a second press cannot start another spin.
            GGManager.Log("OnWheelStart");
            // Actions

            buttons.close.SetInteractions(false);

            // Action 1

            {
                buttons.action1.SetInteractions(false);
                buttons.action1.StopTweens();

                buttons.action1.Spawn(
                    buttons.action1.Sequence(buttons.action1.MoveBy(0.2d, 0d, -100d).SetEase(Ease.InElastic, 0f, 0.6f)),
                    buttons.action1.Sequence(buttons.action1.Fade(0.2d, 0d).SetEase(Ease.InElastic, 0f, 0.6f))
                );
            }

            // Action 2

            {
                buttons.action2.SetInteractions(false);
                buttons.action2.StopTweens();

                buttons.action2.Spawn(
                    buttons.action2.Sequence(buttons.action2.MoveBy(0.2d, 0d, -100d).SetEase(Ease.InElastic, 0f, 0.6f)),
                    buttons.action2.Sequence(buttons.action2.Fade(0.2d, 0d).SetEase(Ease.InElastic, 0f, 0.6f))
                );
            }

            // Counter

            counter.StopTweens();
            // Both counter sequences carry the name "animation"; only the move sequence's Finish
            // destroys the counter and stores the next free time.
            counter.Spawn(
                counter.Sequence(counter.MoveBy(0.2d, 0d, -100d).SetEase(Ease.InElastic, 0f, 0.6f), counter.Finish(delegate
                {
                    counter.Destroy();

                    // Storing the time here means both free and ad spins restart the wait. With
                    // Times.Hours(1) as the offset, a spin started at time T makes the next free
                    // spin due at T plus that offset, and Save writes it out immediately.
                    Storage.SetInt("wheel.time", Times.Now() + Times.Hours(1));
                    Storage.Save();
                }), counter.Name("animation")),
                counter.Sequence(counter.Fade(0.2d, 0d).SetEase(Ease.InElastic, 0f, 0.6f), counter.Name("animation"))
            );
        }

        /// <summary>
        /// Called by the wheel when its spin ends. It picks a prize popup from type; parameter is
        /// used only for the CURRENCY amount.
        /// </summary>
        protected virtual void OnWheelFinish(DisplayWheel.Type type, int parameter)
        {
            // Start

            switch (type)
            {
                // The switch has no default, so any other type shows no popup but still runs the
                // layout reset below.
                case DisplayWheel.Type.BALL:
                    {
                        controller.popups.unlock.random.Show(Item.Type.BALL, delegate { }, false);
                        break;
                    }

                case DisplayWheel.Type.CURRENCY:
                    {
                        controller.popups.currency.promotion.Show(parameter);
                        break;
                    }

                case DisplayWheel.Type.PLATE:
                    {
                        controller.popups.unlock.random.Show(Item.Type.PLATE, delegate { }, false);
                        break;
                    }
            }

            // Finish

            wheel.Sequence(wheel.Delay(2.5d),
                wheel.Move(0.6d, 0d, 100d, 0d).SetEase(Ease.OutElastic, 0f, 0.6f),
                wheel.Finish(delegate
                {
                    // Counter

                    if (!counter.states.create)
                    {
                        // The guard skips building the counter when it still exists, so a second
                        // counter is never stacked on the first.
                        counter.Create();

                        counter.SetFade(0d);
                        counter.SetPosition(0d, 430d);

                        counter.Spawn(
                            counter.Sequence(counter.MoveBy(0.6d, 0d, 100d).SetEase(Ease.OutElastic, 0f, 0.6f)),
                            counter.Sequence(counter.Fade(0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f))
                        );
                    }

                    // Actions

                    {
                        // action2 is always returned after a spin, because OnWheelStart has just
                        // started the wait.
                        buttons.action2.Create();

                        buttons.action2.SetFade(0d);
                        buttons.action2.SetPosition(0d, 150d);

                        buttons.action2.SetInteractions(true);

                        buttons.action2.Spawn(
                            buttons.action2.Sequence(buttons.action2.Delay(0.5d), buttons.action2.MoveBy(0.6d, 0d, 200d).SetEase(Ease.OutElastic, 0f, 0.6f)),
                            buttons.action2.Sequence(buttons.action2.Delay(0.5d), buttons.action2.Fade(0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f))
                        );
                    }
                }
            ));

            // Close is re-enabled at once, while the 2.5 s delay and the wheel's move are still
            // running.
            buttons.close.SetInteractions(true);
        }

        // Controllers

        public virtual void OnClose()
        {
            GGManager.Log("Wheel OnClose");
            GGManager.showAD(6);
            // The controller switches state only after the hide completes.
            Hide(delegate
            {
                controller.ChangeState(Controller.State.NONE);
            });
        }

        /// <summary>
        /// The free spin runs without an ad; the wait has already been checked by CustomShow or
        /// OnShow.
        /// </summary>
        public virtual void OnAction1()
        {
            GGManager.Log("OnAction1");
            // Actions

            OnWheelStart();

            // 调用 wheel.OnAction(OnWheelFinish)，传入动画结束时回调函数 OnWheelFinish
            wheel.OnAction(OnWheelFinish);
        }

        public virtual void OnAction2()
        {
            // The first callback receives whether the ad succeeded; the second receives a busy
            // flag that shows or hides the process popup.
            Ad.Show(Ad.Type.WHEEL, delegate (bool state)
            {
                if (state)
                {
                    OnWheelStart();

                    wheel.OnAction(OnWheelFinish);
                }
                else
                {
                    // On failure the button shakes by +10, -20, +20 and -10 on x, which sums to 0,
                    // so it ends where it started before the screen closes.
                    buttons.action2.Sequence(
                        buttons.action2.MoveBy(0.1d, 10d, 0d).SetEase(Ease.InSine),
                        buttons.action2.MoveBy(0.1d, -20d, 0d).SetEase(Ease.InSine),
                        buttons.action2.MoveBy(0.1d, 20d, 0d).SetEase(Ease.InSine),
                        buttons.action2.MoveBy(0.1d, -10d, 0d).SetEase(Ease.InSine),
                        buttons.action2.Finish(delegate
                        {
                            OnClose();
                        })
                    );
                }
            }, delegate (bool state)
            {
                if (state)
                {
                    controller.popups.process.Show();
                }
                else
                {
                    controller.popups.process.Hide();
                }
            });
        }

        // patchers

        public void patchUI()
        {
            // Sets all three labels in code each time the layout is built or reset.
            texts.title.GetComponentInChildren<Text>().SetText("转盘");
            // Passing true includes inactive children, so a label is still set when that button's
            // object is inactive.
            buttons.action1.GetComponentInChildren<Text>(true).SetText("开始");
            buttons.action2.GetComponentInChildren<Text>(true).SetText("再来一次");
        }
    }
}
