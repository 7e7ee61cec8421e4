/*
 * Runs the end-of-round screen. CustomShow builds each element and animates it in, CustomHide
 * animates the elements out and then tears the screen down through OnHide, and the On* handlers
 * respond to button presses and ad results. Three pairs of counters decide which single button
 * fills the middle slot under the restart button; each pair is a threshold set in the inspector
 * and an elapsed count. Most elements follow one pattern: Create, set a starting fade or position,
 * enable interactions, then Spawn parallel move and fade sequences with OutElastic easing. patchUI
 * hides some nodes and rewrites label text across the whole scene, so it is called after the
 * elements it touches exist.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Telretor;
using Telretor.Entities;
using Telretor.Platform;
using Telretor.Application.Misc;

namespace Telretor.Application.Screens
{
    /// <summary>
    /// OnHide destroys every node field and button, whether or not the current show created it, so
    /// an element added here also needs a line there to be removed on teardown.
    /// </summary>
    public class Finish : Screen
    {
        /// <summary>
        /// Serializable so each button reference can be assigned in the inspector. CustomShow
        /// always creates restart, present, store, more and share1. It adds one social button when
        /// the random draw is 0, 1 or 2, and at most one middle-slot button (video, unlock1,
        /// unlock2, wheel or rate).
        /// </summary>
        [System.Serializable]
        public struct Buttons
        {
            public Button restart;
            public Button store;
            public Button more;
            public Button facebook;
            public Button twitter;
            public Button instagram;
            public Button rate;
            public Button video;
            /// <summary>
            /// Never created in CustomShow; it is exited in CustomHide, swapped for rate in the ad
            /// callbacks, and deactivated by patchUI.
            /// </summary>
            public Button share;
            public Button present;
            /// <summary>
            /// The small share button; it scales in instead of sliding, and patchUI deactivates it
            /// right after.
            /// </summary>
            public Button share1;
            public Button unlock1;
            public Button unlock2;
            /// <summary>
            /// Middle-slot button offered when the stored wheel time has passed.
            /// </summary>
            public Button wheel;
        }
        /// <summary>
        /// Serializable holder for the score label, filled from the counter in CustomShow.
        /// </summary>
        [System.Serializable]
        public struct Texts
        {
            public Text score;
        }
        [Header("Finish references")]
        public Buttons buttons;
        public Texts texts;
        [Header("Finish references")]
        public Node score;
        /// <summary>
        /// Badge animated only while the storage flag read in OnShow is false.
        /// </summary>
        public Node update;
        /// <summary>
        /// Slides up to y -60 on show and back to -550 on hide.
        /// </summary>
        public Node missions;
        /// <summary>
        /// Never created in the shown code; patchUI deactivates it and CustomHide still runs an
        /// exit tween on it.
        /// </summary>
        public Node application;
        [Header("Finish settings")]
        [Range(0, 10)]
        public int counterShareButton;
        [Range(0, 10)]
        public int counterVideoButton;
        [Range(0, 10)]
        public int counterApplication;
        [HideInInspector]
        public int counterShareButtonElapsed;
        [HideInInspector]
        public int counterVideoButtonElapsed;
        [HideInInspector]
        public int counterApplicationElapsed;

        /// <summary>
        /// Called from CustomShow right after Create. It starts the update badge animation and, for
        /// certain values of controller.p, the menu music fade.
        /// </summary>
        public override void OnShow()
        {
            base.OnShow();

            if (!Storage.GetBool("update.store.1.1"))
            {
                // The badge starts at scale 0 and red, so the 0.5s delay followed by a 0.2s scale
                // to 1 pops it in.
                update.Create(true);
                Node_Scale.SetScale(update, 0);
                Node_Color.SetColor(update, 1, 0, 0, 1);
                update.Sequence(
                    Tweener_Delay.Delay(update, 0.5f),
                    Tweener_Scale.Scale(update, 0.2f, 1),
                    Tweener_Misc.Finish(update, delegate
                    {
                        // Two looping sequences run in parallel once the pop-in finishes. One
                        // pulses the scale 1.1/1 three times and the other flashes the colour
                        // between (1,1,1,1) and (1,0,0,1). Each loop lasts 6 × 0.1 + 2 = 2.6s, so
                        // the pulse and the flash stay in step.
                        update.Spawn(
                            update.Sequence(
                                Tweener_Scale.Scale(update, 0.1f, 1.1f),
                                Tweener_Scale.Scale(update, 0.1f, 1),
                                Tweener_Scale.Scale(update, 0.1f, 1.1f),
                                Tweener_Scale.Scale(update, 0.1f, 1),
                                Tweener_Scale.Scale(update, 0.1f, 1.1f),
                                Tweener_Scale.Scale(update, 0.1f, 1),
                                Tweener_Delay.Delay(update, 2),
                                Tweener_Misc.Loops(update)
                                ),
                            update.Sequence(
                                Tweener_Color.Color(update, 0.1f, 1, 1, 1, 1),
                                Tweener_Color.Color(update, 0.1f, 1, 0, 0, 1),
                                Tweener_Color.Color(update, 0.1f, 1, 1, 1, 1),
                                Tweener_Color.Color(update, 0.1f, 1, 0, 0, 1),
                                Tweener_Color.Color(update, 0.1f, 1, 1, 1, 1),
                                Tweener_Color.Color(update, 0.1f, 1, 0, 0, 1),
                                Tweener_Delay.Delay(update, 2),
                                Tweener_Misc.Loops(update)
                                )
                            );
                    })
                    );
            }

            // Only these four values of controller.p start the menu track fade. The fade waits
            // until this screen's own sequence finishes; any other value leaves the music alone.
            switch (controller.p)
            {
                case Controller.State.LOSE:
                case Controller.State.GAME:
                case Controller.State.REVIVE:
                case Controller.State.CAPTURE:
                    Sequence(
                        Tweener_Misc.Finish(this, delegate
                        {
                            // The empty delegate is the fade's completion callback; nothing
                            // follows the fade.
                            Audio.Music.Fade(controller.environment.audio.menu, 1, 0, 1, delegate { });
                        })
                        );
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Destroys every element unconditionally, including the capture screen's element, so the
        /// next CustomShow rebuilds each one from Create. CustomHide calls it at the end of its
        /// 0.3s delay, just before the screen destroys itself.
        /// </summary>
        public override void OnHide()
        {
            base.OnHide();
            
            application.Destroy(true);
            missions.Destroy(true);
            update.Destroy(true);
            score.Destroy(true);
            texts.score.Destroy(true);
            buttons.restart.Destroy(true);
            buttons.store.Destroy(true);
            buttons.more.Destroy(true);
            buttons.facebook.Destroy(true);
            buttons.twitter.Destroy(true);
            buttons.instagram.Destroy(true);
            buttons.rate.Destroy(true);
            buttons.video.Destroy(true);
            buttons.share.Destroy(true);
            buttons.share1.Destroy(true);
            buttons.present.Destroy(true);
            buttons.unlock1.Destroy(true);
            buttons.unlock2.Destroy(true);
            buttons.wheel.Destroy(true);
            // This element belongs to the capture screen, not to this one, yet it is removed here
            // as well.
            controller.screens.capture.element.Destroy(true);
        }

        /// <summary>
        /// Returns true after building the screen. The elapsed counters are updated before any
        /// branch reads them, Create and OnShow run before the child elements, and patchUI runs
        /// last so its deactivations and relabelling see every element created above.
        /// </summary>
        public override bool CustomShow()
        {
            // environment background fade
            controller.environment.background.Sequence(
                Tweener_Color.Fade(controller.environment.background, 0.25f, 0.8f)
                );

            // Only these values of controller.p count as a finished round. For any other value the
            // elapsed counters stay put, though the slot choice below still runs on the old
            // counts.
            switch (controller.p)
            {
                case Controller.State.LOSE:
                case Controller.State.GAME:
                case Controller.State.REVIVE:
                case Controller.State.CAPTURE:
                    
                    // Example with counterShareButton 3 and counterVideoButton 2, both elapsed
                    // counts starting at 0 and every show coming from GAME. Show 1 gives 1 and 1,
                    // neither reached, so the random branches run. Show 2 gives 2 and 2, the share
                    // test fails, video resets to 0 and shows. Show 3 gives 3 and 1, share resets
                    // to 0 and the slot stays empty.
                    counterShareButtonElapsed++;
                    counterVideoButtonElapsed++;
                    counterApplicationElapsed++;

                    break;

                default:
                    break;
            }

            // screen element instantiation and initialization
            Create(true);
            // Calling OnShow explicitly after Create starts the update badge and the music fade on
            // every show.
            OnShow();
            // application
            if (!Telretor.Platform.Ad.Display(Telretor.Platform.Ad.Type.APPLICATION) && counterApplicationElapsed >= counterApplication)
            {
                // Ad.Display is evaluated first, so it is called on every show. Only when it
                // returns false and the elapsed count has reached counterApplication is the count
                // reset.
                counterApplicationElapsed = 0;
            }

            // missions
            missions.Create(true);
            // Placed at y -550, then moved to the absolute position (0, -60) after 0.5s.
            // CustomHide returns it to -550 in 0.3s.
            Node_Position.SetPosition(missions, 0, -550);
            missions.Spawn(
                missions.Sequence(
                    Tweener_Delay.Delay(missions, 0.5f),
                    Tweener_Move.Move(missions, 0.6f, 0, -60, 0).SetEase(Ease.OutElastic, 0, 0.6f)
                    )
                );

            // texts
            if (controller.p != Controller.State.REVIVE)
            {
                // Outside REVIVE the label starts at y -300 and moves by -200 to rest at -500. The
                // REVIVE branch sets that same spot directly, without animation.
                texts.score.Create(true);
                // The value comes from the counter's current score at the moment of showing.
                texts.score.SetData(controller.counter.values.score.current);
                Node_Color.SetFade(texts.score, 1);
                Node_Position.SetPosition(texts.score, 0, -300);
                texts.score.Spawn(
                    texts.score.Sequence(
                        Tweener_Delay.Delay(texts.score, 0),
                        Tweener_Move.MoveBy(texts.score, 0.6f, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f)
                        )
                    );
            }
            else
            {
                // REVIVE: the label is placed opaque at its final spot with no tween.
                texts.score.Create(true);
                texts.score.SetData(controller.counter.values.score.current);
                Node_Color.SetFade(texts.score, 1);
                Node_Position.SetPosition(texts.score, 0, -500);
            }

            // scores
            if (controller.p != Controller.State.REVIVE)
            {
                // Starts transparent at y -700. After 0.5s it moves by +100 to -600 while fading
                // to 1, which matches where the REVIVE branch puts it.
                score.Create(true);
                Node_Color.SetFade(score, 0);
                Node_Position.SetPosition(score, 0, -700);
                score.Spawn(
                    score.Sequence(
                        Tweener_Delay.Delay(score, 0.5f),
                        Tweener_Move.MoveBy(score, 0.6f, 0, 100).SetEase(Ease.OutElastic, 0, 0.6f)
                        ),
                    score.Sequence(
                        Tweener_Delay.Delay(score, 0.5f),
                        Tweener_Color.Fade(score, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                        )
                    );
            }
            else
            {
                // REVIVE: shown opaque at -600 immediately.
                score.Create(true);
                Node_Color.SetFade(score, 1);
                Node_Position.SetPosition(score, 0, -600);
            }

            // present button
            buttons.present.Create(true);
            // Starts at (120, 180) and after a 1s delay moves by -300 to (120, -120). CustomHide
            // moves it by +300, back to its start.
            Node_Position.SetPosition(buttons.present, 120, 180);
            buttons.present.SetInteractions(true);
            buttons.present.Spawn(
                buttons.present.Sequence(
                    Tweener_Delay.Delay(buttons.present, 1f),
                    Tweener_Move.MoveBy(buttons.present, 0.8f, 0, -300).SetEase(Ease.OutElastic, 0, 0.6f)
                    )
                );

            // restart button
            buttons.restart.Create(true);
            // The label is set from a fixed string here and again in patchUI.
            buttons.restart.GetComponentInChildren<Telretor.Entities.Text>().SetText("再来一次");
            Node_Color.SetFade(buttons.restart, 0);
            // Starts at y -170 and moves by +200 to 30 while fading in. With no delay it is the
            // first button to appear.
            Node_Position.SetPosition(buttons.restart, 0, -170);
            buttons.restart.SetInteractions(true);
            buttons.restart.Spawn(
                buttons.restart.Sequence(
                    Tweener_Delay.Delay(buttons.restart, 0f),
                    Tweener_Move.MoveBy(buttons.restart, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                    ),
                buttons.restart.Sequence(
                    Tweener_Delay.Delay(buttons.restart, 0f),
                    Tweener_Color.Fade(buttons.restart, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                    )
                );

            // share, store button and ui basis on show
            if (counterShareButtonElapsed >= counterShareButton)
            {
                // Share turn: resets its own count and creates nothing in the slot. The video
                // count is left as it is and carries into the next show.
                counterShareButtonElapsed = 0;
            }
            // video button
            else if (counterVideoButtonElapsed >= counterVideoButton)
            {
                // Video turn. Like every middle-slot button, it starts transparent at y -350 and
                // moves by +200 to -150 after 0.1s while fading in.
                counterVideoButtonElapsed = 0;
                buttons.video.Create(true);
                Node_Color.SetFade(buttons.video, 0);
                Node_Position.SetPosition(buttons.video, 0, -350);
                buttons.video.SetInteractions(true);
                buttons.video.Spawn(
                    buttons.video.Sequence(
                        Tweener_Delay.Delay(buttons.video, 0.1f),
                        Tweener_Move.MoveBy(buttons.video, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                        ),
                    buttons.video.Sequence(
                        Tweener_Delay.Delay(buttons.video, 0.1f),
                        Tweener_Color.Fade(buttons.video, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                        )
                    );
            }
            else if (Telretor.Math.Probably(50) && controller.controllers.store.GetCurrencyItemsCount(Item.Type.BALL, true) > 0)
            {
                // Each random branch calls Probably(50) on its own and, through short-circuit &&,
                // checks the item count only when that call passes. A failed roll or a zero count
                // falls through to the next branch.
                buttons.unlock1.Create(true);
                buttons.unlock1.GetComponentInChildren<Telretor.Entities.Text>().SetText("解锁新球");
                Node_Color.SetFade(buttons.unlock1, 0);
                Node_Position.SetPosition(buttons.unlock1, 0, -350);
                buttons.unlock1.SetInteractions(true);
                buttons.unlock1.Spawn(
                    buttons.unlock1.Sequence(
                        Tweener_Delay.Delay(buttons.unlock1, 0.1f),
                        Tweener_Move.MoveBy(buttons.unlock1, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                        ),
                    buttons.unlock1.Sequence(
                        Tweener_Delay.Delay(buttons.unlock1, 0.1f),
                        Tweener_Color.Fade(buttons.unlock1, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                        )
                    );
            }
            else if (Telretor.Math.Probably(50) && controller.controllers.store.GetCurrencyItemsCount(Item.Type.PLATE, true) > 0)
            {
                // Same geometry as unlock1, offered for plates after the ball branch has failed.
                buttons.unlock2.Create(true);
                buttons.unlock2.GetComponentInChildren<Telretor.Entities.Text>().SetText("解锁新块");
                Node_Color.SetFade(buttons.unlock2, 0);
                Node_Position.SetPosition(buttons.unlock2, 0, -350);
                buttons.unlock2.SetInteractions(true);
                buttons.unlock2.Spawn(
                    buttons.unlock2.Sequence(
                        Tweener_Delay.Delay(buttons.unlock2, 0.1f),
                        Tweener_Move.MoveBy(buttons.unlock2, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                        ),
                    buttons.unlock2.Sequence(
                        Tweener_Delay.Delay(buttons.unlock2, 0.1f),
                        Tweener_Color.Fade(buttons.unlock2, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                        )
                    );
            }
            else if (Storage.GetInt("wheel.time") - Times.Now() <= 0)
            {
                // Shown when the stored time minus Times.Now() is not positive; for example,
                // stored 1000 and now 1200 gives -200.
                buttons.wheel.Create(true);
                buttons.wheel.GetComponentInChildren<Telretor.Entities.Text>().SetText("转盘");
                Node_Color.SetFade(buttons.wheel, 0);
                Node_Position.SetPosition(buttons.wheel, 0, -350);
                buttons.wheel.SetInteractions(true);
                buttons.wheel.Spawn(
                    buttons.wheel.Sequence(
                        Tweener_Delay.Delay(buttons.wheel, 0.1f),
                        Tweener_Move.MoveBy(buttons.wheel, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                        ),
                    buttons.wheel.Sequence(
                        Tweener_Delay.Delay(buttons.wheel, 0.1f),
                        Tweener_Color.Fade(buttons.wheel, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                        )
                    );
            }
            else
            {
                // Fallback when every branch above fails. OnUpdateData and the ad callbacks also
                // bring rate in later to replace another middle button.
                buttons.rate.Create(true);
                buttons.rate.GetComponentInChildren<Telretor.Entities.Text>().SetText("返回");
                Node_Color.SetFade(buttons.rate, 0);
                Node_Position.SetPosition(buttons.rate, 0, -350);
                buttons.rate.SetInteractions(true);
                buttons.rate.Spawn(
                    buttons.rate.Sequence(
                        Tweener_Delay.Delay(buttons.rate, 0.1f),
                        Tweener_Move.MoveBy(buttons.rate, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                        ),
                    buttons.rate.Sequence(
                        Tweener_Delay.Delay(buttons.rate, 0.1f),
                        Tweener_Color.Fade(buttons.rate, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                        )
                    );
            }

            // random external button
            int random = Telretor.Math.Random(0, 2);

            // The switch covers 0, 1 and 2; any other value leaves no social button. All three
            // share the start (-170, -530) and rise to -330, so at most one occupies that spot.
            switch (random)
            {
                case 0:
                    buttons.facebook.Create(true);
                    Node_Color.SetFade(buttons.facebook, 0);
                    Node_Position.SetPosition(buttons.facebook, -170, -530);
                    buttons.facebook.SetInteractions(true);
                    buttons.facebook.Spawn(
                        buttons.facebook.Sequence(
                            Tweener_Delay.Delay(buttons.facebook, 0.2f),
                            Tweener_Move.MoveBy(buttons.facebook, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                            ),
                        buttons.facebook.Sequence(
                            Tweener_Delay.Delay(buttons.facebook, 0.2f),
                            Tweener_Color.Fade(buttons.facebook, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                            )
                        );
                    break;

                case 1:
                    buttons.twitter.Create(true);
                    Node_Color.SetFade(buttons.twitter, 0);
                    Node_Position.SetPosition(buttons.twitter, -170, -530);
                    buttons.twitter.SetInteractions(true);
                    buttons.twitter.Spawn(
                        buttons.twitter.Sequence(
                            Tweener_Delay.Delay(buttons.twitter, 0.2f),
                            Tweener_Move.MoveBy(buttons.twitter, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                            ),
                        buttons.twitter.Sequence(
                            Tweener_Delay.Delay(buttons.twitter, 0.2f),
                            Tweener_Color.Fade(buttons.twitter, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                            )
                        );
                    break;

                case 2:
                    buttons.instagram.Create(true);
                    Node_Color.SetFade(buttons.instagram, 0);
                    Node_Position.SetPosition(buttons.instagram, -170, -530);
                    buttons.instagram.SetInteractions(true);
                    buttons.instagram.Spawn(
                        buttons.instagram.Sequence(
                            Tweener_Delay.Delay(buttons.instagram, 0.2f),
                            Tweener_Move.MoveBy(buttons.instagram, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                            ),
                        buttons.instagram.Sequence(
                            Tweener_Delay.Delay(buttons.instagram, 0.2f),
                            Tweener_Color.Fade(buttons.instagram, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                            )
                        );
                    break;
            }

            // store and more
            buttons.store.Create(true);
            // Store sits at x 0 and more at x 170 on the social button's row. Delays of 0.2, 0.3
            // and 0.4 stagger the row left to right.
            Node_Color.SetFade(buttons.store, 0);
            Node_Position.SetPosition(buttons.store, 0, -530);
            buttons.store.SetInteractions(true);
            buttons.store.Spawn(
                buttons.store.Sequence(
                    Tweener_Delay.Delay(buttons.store, 0.3f),
                    Tweener_Move.MoveBy(buttons.store, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                    ),
                buttons.store.Sequence(
                    Tweener_Delay.Delay(buttons.store, 0.3f),
                    Tweener_Color.Fade(buttons.store, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                    )
                );
            buttons.more.Create(true);
            Node_Color.SetFade(buttons.more, 0);
            Node_Position.SetPosition(buttons.more, 170, -530);
            buttons.more.SetInteractions(true);
            buttons.more.Spawn(
                buttons.more.Sequence(
                    Tweener_Delay.Delay(buttons.more, 0.4f),
                    Tweener_Move.MoveBy(buttons.more, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                    ),
                buttons.more.Sequence(
                    Tweener_Delay.Delay(buttons.more, 0.4f),
                    Tweener_Color.Fade(buttons.more, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                    )
                );

            // share1 (small share button)
            buttons.share1.Create(true);
            // Pops in by scaling from 0 to 1 after 0.4s instead of moving and fading.
            Node_Scale.SetScale(buttons.share1, 0);
            buttons.share1.SetInteractions(true);
            buttons.share1.Spawn(
                buttons.share1.Sequence(
                    Tweener_Delay.Delay(buttons.share1, 0.4f),
                    Tweener_Scale.Scale(buttons.share1, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                    )
                );

            // Runs after every Create above, so its SetActive(false) calls take effect on the
            // nodes it hides even though they were just spawned.
            patchUI();

            // Logs the name of every Transform under this screen, including its own, on each show.
            foreach (Transform child in GetComponentsInChildren<Transform>())
            {    
                Debug.Log("[*&^%$#@!`] Screen Finish's child: " + child.name);
            }
            return true;
        }

        /// <summary>
        /// Returns true after scheduling the exit tweens. Each element first stops interactions and
        /// running tweens, then moves and fades out with InElastic easing. A final sequence on the
        /// screen waits 0.3s, then calls OnHide, which destroys all elements, and destroys the
        /// screen.
        /// </summary>
        public override bool CustomHide()
        {
            // application
            Telretor.Platform.Ad.Hide(Telretor.Platform.Ad.Type.APPLICATION);
            // application
            application.StopTweens(false);
            // application rotates to 0, fades and moves 200 to the right, in three parallel 0.2s
            // sequences.
            application.Spawn(
                application.Sequence(
                    Tweener_Color.Fade(application, 0.2f, 0)
                    ),
                application.Sequence(
                    Tweener_Rotate.Rotate(application, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    ),
                application.Sequence(
                    Tweener_Move.MoveBy(application, 0.2f, 200, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // missions
            missions.Spawn(
                missions.Sequence(
                    Tweener_Move.Move(missions, 0.3f, 0, -550, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // texts
            texts.score.StopTweens(false);
            // StopTweens halts any entry tween still running before the label moves up 100 and
            // fades in 0.2s.
            texts.score.Spawn(
                texts.score.Sequence(
                    Tweener_Delay.Delay(texts.score, 0),
                    Tweener_Move.MoveBy(texts.score, 0.2f, 0, 100).SetEase(Ease.InElastic, 0, 0.6f)
                    ),
                texts.score.Sequence(
                    Tweener_Delay.Delay(texts.score, 0),
                    Tweener_Color.Fade(texts.score, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // scores
            score.StopTweens(false);
            // Destroys itself when its 0.1s delay plus 0.2s move ends, while the parallel fade
            // runs alongside.
            score.Spawn(
                score.Sequence(
                    Tweener_Delay.Delay(score, 0.1f),
                    Tweener_Move.MoveBy(score, 0.2f, 0, 100).SetEase(Ease.InElastic, 0, 0.6f),
                    Tweener_Misc.Finish(score, delegate
                    {
                        score.Destroy(true);
                    })
                    ),
                score.Sequence(
                    Tweener_Delay.Delay(score, 0.1f),
                    Tweener_Color.Fade(score, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // present button
            buttons.present.SetInteractions(false);
            // Unlike the other buttons, present only moves by +300 back to its start position and
            // is not faded.
            buttons.present.StopTweens(false);
            buttons.present.Sequence(
                Tweener_Move.MoveBy(buttons.present, 0.3f, 0, 300).SetEase(Ease.InElastic, 0, 0.6f)
                );

            // restart button
            buttons.restart.SetInteractions(false);
            // Interactions are switched off before the exit so a press during the 0.2s delay and
            // 0.2s move is not taken.
            buttons.restart.StopTweens(false);
            buttons.restart.Spawn(
                buttons.restart.Sequence(
                    Tweener_Delay.Delay(buttons.restart, 0.2f),
                    Tweener_Move.MoveBy(buttons.restart, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                    ),
                buttons.restart.Sequence(
                    Tweener_Delay.Delay(buttons.restart, 0.2f),
                    Tweener_Color.Fade(buttons.restart, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // rate
            buttons.rate.SetInteractions(false);
            // Each middle-slot button leaves the same way: after 0.1s it moves by -100 and fades
            // to 0 over 0.2s.
            buttons.rate.StopTweens(false);
            buttons.rate.Spawn(
                buttons.rate.Sequence(
                    Tweener_Delay.Delay(buttons.rate, 0.1f),
                    Tweener_Move.MoveBy(buttons.rate, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                    ),
                buttons.rate.Sequence(
                    Tweener_Delay.Delay(buttons.rate, 0.1f),
                    Tweener_Color.Fade(buttons.rate, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // share
            buttons.share.SetInteractions(false);
            buttons.share.StopTweens(false);
            buttons.share.Spawn(
                buttons.share.Sequence(
                    Tweener_Delay.Delay(buttons.share, 0.1f),
                    Tweener_Move.MoveBy(buttons.share, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                    ),
                buttons.share.Sequence(
                    Tweener_Delay.Delay(buttons.share, 0.1f),
                    Tweener_Color.Fade(buttons.share, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // video
            buttons.video.SetInteractions(false);
            buttons.video.StopTweens(false);
            buttons.video.Spawn(
                buttons.video.Sequence(
                    Tweener_Delay.Delay(buttons.video, 0.1f),
                    Tweener_Move.MoveBy(buttons.video, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                    ),
                buttons.video.Sequence(
                    Tweener_Delay.Delay(buttons.video, 0.1f),
                    Tweener_Color.Fade(buttons.video, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // unlock1
            buttons.unlock1.SetInteractions(false);
            buttons.unlock1.StopTweens(false);
            buttons.unlock1.Spawn(
                buttons.unlock1.Sequence(
                    Tweener_Delay.Delay(buttons.unlock1, 0.1f),
                    Tweener_Move.MoveBy(buttons.unlock1, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                    ),
                buttons.unlock1.Sequence(
                    Tweener_Delay.Delay(buttons.unlock1, 0.1f),
                    Tweener_Color.Fade(buttons.unlock1, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // unlock2
            buttons.unlock2.SetInteractions(false);
            buttons.unlock2.StopTweens(false);
            buttons.unlock2.Spawn(
                buttons.unlock2.Sequence(
                    Tweener_Delay.Delay(buttons.unlock2, 0.1f),
                    Tweener_Move.MoveBy(buttons.unlock2, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                    ),
                buttons.unlock2.Sequence(
                    Tweener_Delay.Delay(buttons.unlock2, 0.1f),
                    Tweener_Color.Fade(buttons.unlock2, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // wheel
            buttons.wheel.SetInteractions(false);
            buttons.wheel.StopTweens(false);
            buttons.wheel.Spawn(
                buttons.wheel.Sequence(
                    Tweener_Delay.Delay(buttons.wheel, 0.1f),
                    Tweener_Move.MoveBy(buttons.wheel, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                    ),
                buttons.wheel.Sequence(
                    Tweener_Delay.Delay(buttons.wheel, 0.1f),
                    Tweener_Color.Fade(buttons.wheel, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // facebook
            buttons.facebook.SetInteractions(false);
            // The social, store and more buttons leave with no delay, ahead of the middle-slot
            // buttons.
            buttons.facebook.StopTweens(false);
            buttons.facebook.Spawn(
                buttons.facebook.Sequence(
                    Tweener_Delay.Delay(buttons.facebook, 0),
                    Tweener_Move.MoveBy(buttons.facebook, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                    ),
                buttons.facebook.Sequence(
                    Tweener_Delay.Delay(buttons.facebook, 0),
                    Tweener_Color.Fade(buttons.facebook, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // twitter
            buttons.twitter.SetInteractions(false);
            buttons.twitter.StopTweens(false);
            buttons.twitter.Spawn(
                buttons.twitter.Sequence(
                    Tweener_Delay.Delay(buttons.twitter, 0),
                    Tweener_Move.MoveBy(buttons.twitter, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                    ),
                buttons.twitter.Sequence(
                    Tweener_Delay.Delay(buttons.twitter, 0),
                    Tweener_Color.Fade(buttons.twitter, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // instagram
            buttons.instagram.SetInteractions(false);
            buttons.instagram.StopTweens(false);
            buttons.instagram.Spawn(
                buttons.instagram.Sequence(
                    Tweener_Delay.Delay(buttons.instagram, 0),
                    Tweener_Move.MoveBy(buttons.instagram, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                    ),
                buttons.instagram.Sequence(
                    Tweener_Delay.Delay(buttons.instagram, 0),
                    Tweener_Color.Fade(buttons.instagram, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // store
            buttons.store.SetInteractions(false);
            buttons.store.StopTweens(false);
            buttons.store.Spawn(
                buttons.store.Sequence(
                    Tweener_Delay.Delay(buttons.store, 0),
                    Tweener_Move.MoveBy(buttons.store, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                    ),
                buttons.store.Sequence(
                    Tweener_Delay.Delay(buttons.store, 0),
                    Tweener_Color.Fade(buttons.store, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // more
            buttons.more.SetInteractions(false);
            buttons.more.StopTweens(false);
            buttons.more.Spawn(
                buttons.more.Sequence(
                    Tweener_Delay.Delay(buttons.more, 0),
                    Tweener_Move.MoveBy(buttons.more, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                    ),
                buttons.more.Sequence(
                    Tweener_Delay.Delay(buttons.more, 0),
                    Tweener_Color.Fade(buttons.more, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    )
                );

            // share1 (small share button)
            buttons.share1.SetInteractions(false);
            buttons.share1.StopTweens(false);
            // Shrinks to scale 0 over 0.2s after a 0.1s delay, mirroring its scale-in.
            buttons.share1.Spawn(
                buttons.share1.Sequence(
                    Tweener_Delay.Delay(buttons.share1, 0.1f),
                    Tweener_Scale.Scale(buttons.share1, 0.2f, 0).SetEase(Ease.OutElastic, 0, 0.6f)
                    )
                );

            // custom hide and destroy self
            Sequence(
                Tweener_Delay.Delay(this, 0.3f),
                Tweener_Misc.Finish(this, delegate
                {
                    // OnHide destroys every element first, then the screen destroys itself.
                    OnHide();
                    Destroy(true);
                })
                );
            return true;
        }

        /// <summary>
        /// Every reset step is inside the callback passed to Hide. It recentres the camera parent,
        /// puts the main camera at (0, 9, -2), calls OnMenu on five subsystems, then changes state.
        /// </summary>
        public virtual void OnRestart()
        {
            Hide(delegate
            {
                Node_Position.SetPosition(controller.cameras.parent, 0, 0, 0);
                // camera transition
                controller.cameras.main.StopTweens(false);
                Node_Position.SetPosition(controller.cameras.main, 0, 9, -2);
                controller.character.OnMenu();
                controller.controllers.mission.OnMenu();
                controller.generator.OnMenu();
                controller.control.OnMenu();
                controller.counter.OnMenu();
                // state is written directly to FINISH before the two ChangeState calls, which run
                // GAME and then PREPARE, in that order.
                controller.state = Controller.State.FINISH;
                controller.ChangeState(Controller.State.GAME);
                controller.ChangeState(Controller.State.PREPARE);
            });
        }

        /// <summary>
        /// The rate button carries a back label; this handler logs, hides the screen and changes to
        /// MENU.
        /// </summary>
        public virtual void OnRate()
        {
            GGManager.Log("Finish OnRate");
            Hide(delegate
            {
                controller.ChangeState(Controller.State.MENU);
            });
        }

        /// <summary>
        /// Hides first and changes to STORE only from inside the Hide callback.
        /// </summary>
        public virtual void OnStore()
        {
            Hide(delegate
            {
                controller.ChangeState(Controller.State.STORE);
            });
        }

        /// <summary>
        /// Same pattern as OnStore, leading to MORE.
        /// </summary>
        public virtual void OnMore()
        {
            Hide(delegate
            {
                controller.ChangeState(Controller.State.MORE);
            });
        }

        /// <summary>
        /// Opens the random unlock popup for balls, hides the application ad and reapplies patchUI,
        /// which rescans the whole scene for labels.
        /// </summary>
        public virtual void OnUnlock1()
        {
            controller.popups.unlock.random.Show(Telretor.Application.Misc.Item.Type.BALL, delegate { }, true);
            // application
            Telretor.Platform.Ad.Hide(Telretor.Platform.Ad.Type.APPLICATION);
            patchUI();
        }

        /// <summary>
        /// Same as OnUnlock1 but for plates.
        /// </summary>
        public virtual void OnUnlock2()
        {
            controller.popups.unlock.random.Show(Telretor.Application.Misc.Item.Type.PLATE, delegate { }, true);
            // application
            Telretor.Platform.Ad.Hide(Telretor.Platform.Ad.Type.APPLICATION);
            patchUI();
        }

        /// <summary>
        /// The first callback passes the reward result to the private OnVideo(bool) overload, not
        /// back to this method. The second toggles the process popup through OnLoad.
        /// </summary>
        public virtual void OnVideo()
        {
            Telretor.Platform.Ad.Show(Telretor.Platform.Ad.Type.VIDEO_REWARD, delegate (bool state) {
                OnVideo(state);
            }, delegate (bool state) {
                OnLoad(state);
            });
            // application
            Telretor.Platform.Ad.Hide(Telretor.Platform.Ad.Type.APPLICATION);
        }

        /// <summary>
        /// Only logs; the press has no other effect.
        /// </summary>
        public virtual void OnShare()
        {
            GGManager.Log("Finish OnShare");
        }

        /// <summary>
        /// Only logs, like OnShare.
        /// </summary>
        public virtual void OnSmallShare()
        {
            GGManager.Log("Finish OnSmallShare");
        }

        /// <summary>
        /// Changes to WHEEL without calling Hide first, unlike OnStore and OnMore. It then hides
        /// the application ad and reapplies patchUI.
        /// </summary>
        public virtual void OnWheel()
        {
            // wheel
            GGManager.Log("finish onwheel");
            controller.ChangeState(Controller.State.WHEEL);

            // application
            Telretor.Platform.Ad.Hide(Telretor.Platform.Ad.Type.APPLICATION);
            patchUI();
        }

        /// <summary>
        /// Each social handler only opens the publisher page through Media.
        /// </summary>
        public virtual void OnFacebook()
        {
            Media.OpenPublisherFacebook();
        }

        public virtual void OnTwitter()
        {
            Media.OpenPublisherTwitter();
        }

        public virtual void OnInstagram()
        {
            Media.OpenPublisherInstagram();
        }

        /// <summary>
        /// Replaces a shown unlock button with the rate button in the same slot, then reapplies
        /// patchUI. If both unlock buttons were created, unlock2's y wins because it is read
        /// second.
        /// </summary>
        public virtual void OnUpdateData()
        {
            float y = 0;
            if (buttons.unlock1.states.create) y = Node_Position.GetPositionY(buttons.unlock1);
            if (buttons.unlock2.states.create) y = Node_Position.GetPositionY(buttons.unlock2);
            // Both unlock buttons get the exit tween inside this block. Each one destroys itself
            // when its 0.2s move ends, while the fade runs in parallel.
            if (buttons.unlock1.states.create || buttons.unlock2.states.create)
            {
                buttons.unlock1.SetInteractions(false);
                buttons.unlock1.StopTweens(false);
                buttons.unlock1.Spawn(
                    buttons.unlock1.Sequence(
                        Tweener_Move.MoveBy(buttons.unlock1, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f),
                        Tweener_Misc.Finish(buttons.unlock1, delegate
                        {
                            buttons.unlock1.Destroy(true);
                        })
                        ),
                    buttons.unlock1.Sequence(
                        Tweener_Color.Fade(buttons.unlock1, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                        )
                    );
                buttons.unlock2.SetInteractions(false);
                buttons.unlock2.StopTweens(false);
                buttons.unlock2.Spawn(
                    buttons.unlock2.Sequence(
                        Tweener_Move.MoveBy(buttons.unlock2, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f),
                        Tweener_Misc.Finish(buttons.unlock2, delegate
                        {
                            buttons.unlock2.Destroy(true);
                        })
                        ),
                    buttons.unlock2.Sequence(
                        Tweener_Color.Fade(buttons.unlock2, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                        )
                    );
                // Rate starts 200 below the unlock button and moves by +200 onto it. For example,
                // an unlock at -150 puts rate at -350, and after a 0.5s delay and a 0.6s move it
                // ends at -150.
                buttons.rate.Create(true);
                Node_Color.SetFade(buttons.rate, 0);
                Node_Position.SetPosition(buttons.rate, 0, y - 200);
                buttons.rate.SetInteractions(true);
                buttons.rate.Spawn(
                    buttons.rate.Sequence(
                        Tweener_Delay.Delay(buttons.rate, 0.5f),
                        Tweener_Move.MoveBy(buttons.rate, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                        ),
                    buttons.rate.Sequence(
                        Tweener_Delay.Delay(buttons.rate, 0.5f),
                        Tweener_Color.Fade(buttons.rate, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                        )
                    );
            }
            // Runs whether or not the block above ran.
            patchUI();
        }

        /// <summary>
        /// Sets the final look of the screen. It deactivates the social buttons, both share buttons
        /// and the application node, and rewrites the labels of the rate, restart, unlock and wheel
        /// buttons to fixed strings. Passing true to GetComponentInChildren also finds labels on
        /// inactive children; the restart lookup omits it.
        /// </summary>
        public void patchUI()
        {
            // buttons
            buttons.facebook.gameObject.SetActive(false);
            buttons.instagram.gameObject.SetActive(false);
            buttons.twitter.gameObject.SetActive(false);
            buttons.rate.GetComponentInChildren<Telretor.Entities.Text>(true).SetText("返回");
            buttons.share.gameObject.SetActive(false);
            buttons.share1.gameObject.SetActive(false);
            application.gameObject.SetActive(false);

            buttons.restart.GetComponentInChildren<Telretor.Entities.Text>().SetText("再来一次");
            buttons.unlock1.GetComponentInChildren<Telretor.Entities.Text>(true).SetText("解锁新球");
            buttons.unlock2.GetComponentInChildren<Telretor.Entities.Text>(true).SetText("解锁新块");
            buttons.wheel.GetComponentInChildren<Telretor.Entities.Text>(true).SetText("转盘");

            // TEXT
            //搜索文本
            GameObject[] sceneObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
            // FindObjectsOfType returns only active objects, while GetComponentsInChildren(true)
            // then includes inactive descendants. A label under several active ancestors is
            // therefore visited once per ancestor, but repeat visits do not stack replacements
            // because the new text is built from parameter.
            foreach (GameObject sceneObject in sceneObjects)
            {
                Telretor.Entities.Text[] labels;
                labels = sceneObject.GetComponentsInChildren<Telretor.Entities.Text>(true);

                for (int i = 0; i < labels.Length; i++)
                {
                    // Only labels whose parameter contains the token are changed, and Replace
                    // swaps every occurrence of it.
                    if (labels[i].parameter.Contains("NEXT IN"))
                    {
                        labels[i].SetText(labels[i].parameter.Replace("NEXT IN", "下次"));
                    }
                }
            }
        }

        /// <summary>
        /// Changes to MENU directly, without hiding this screen first.
        /// </summary>
        private void ShowMenu()
        {
            controller.ChangeState(Controller.State.MENU);
        }

        /// <summary>
        /// true shows the process popup and false hides it, passing null as the callback in both
        /// cases.
        /// </summary>
        private void OnLoad(bool state)
        {
            if (state)
            {
                controller.popups.process.Show(null);
            }
            else
            {
                controller.popups.process.Hide(null);
            }
        }

        /// <summary>
        /// On success it shows the currency promotion with 50, removes the video button and brings
        /// rate into its slot. On failure it shakes the video button +10, -20, +20, -10 over 0.4s,
        /// a net move of 0, so the button ends where it started.
        /// </summary>
        private void OnVideo(bool state)
        {
            if (state)
            {
                // popup show currency promotion
                controller.popups.currency.promotion.Show(50);
                // video button
                float y = Node_Position.GetPositionY(buttons.video);
                // y is read before the exit tween moves the button, so rate lands where video was.
                buttons.video.SetInteractions(false);
                buttons.video.StopTweens(false);
                buttons.video.Spawn(
                    buttons.video.Sequence(
                        Tweener_Move.MoveBy(buttons.video, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f),
                        Tweener_Misc.Finish(buttons.video, delegate
                        {
                            buttons.video.Destroy(true);
                        })
                        ),
                    buttons.video.Sequence(
                        Tweener_Color.Fade(buttons.video, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                        )
                    );
                // Rate starts at y - 200 and rises 200 after a 0.5s delay, arriving once the video
                // button's 0.2s exit has finished.
                buttons.rate.Create(true);
                Node_Color.SetFade(buttons.rate, 0);
                Node_Position.SetPosition(buttons.rate, 0, y - 200);
                buttons.rate.SetInteractions(true);
                buttons.rate.Spawn(
                    buttons.rate.Sequence(
                        Tweener_Delay.Delay(buttons.rate, 0.5f),
                        Tweener_Move.MoveBy(buttons.rate, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                        ),
                    buttons.rate.Sequence(
                        Tweener_Delay.Delay(buttons.rate, 0.5f),
                        Tweener_Color.Fade(buttons.rate, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                        )
                    );
            }
            else
            {
                // video button shake animation
                buttons.video.Sequence(
                    Tweener_Move.MoveBy(buttons.video, 0.1f, 10, 0).SetEase(Ease.InSine),
                    Tweener_Move.MoveBy(buttons.video, 0.1f, -20, 0).SetEase(Ease.InSine),
                    Tweener_Move.MoveBy(buttons.video, 0.1f, 20, 0).SetEase(Ease.InSine),
                    Tweener_Move.MoveBy(buttons.video, 0.1f, -10, 0).SetEase(Ease.InSine)
                    );
            }
        }

        /// <summary>
        /// Same swap as OnVideo(bool), but for the share button with a promotion of 150; on failure
        /// it runs the same net-zero shake.
        /// </summary>
        private void OnLoadVideoReward(bool state)
        {
            if (state)
            {
                // popup show currency promotion
                controller.popups.currency.promotion.Show(150);
                // share button animation
                float y = Node_Position.GetPositionY(buttons.share);
                // y is captured before the exit move, as in OnVideo(bool).
                buttons.share.SetInteractions(false);
                buttons.share.StopTweens(false);
                buttons.share.Spawn(
                    buttons.share.Sequence(
                        Tweener_Move.MoveBy(buttons.share, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f),
                        Tweener_Misc.Finish(buttons.share, delegate
                        {
                            buttons.share.Destroy(true);
                        })
                        ),
                    buttons.share.Sequence(
                        Tweener_Color.Fade(buttons.share, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                        )
                    );
                buttons.rate.Create(true);
                Node_Color.SetFade(buttons.rate, 0);
                Node_Position.SetPosition(buttons.rate, 0, y - 200);
                buttons.rate.SetInteractions(true);
                buttons.rate.Spawn(
                    buttons.rate.Sequence(
                        Tweener_Delay.Delay(buttons.rate, 0.5f),
                        Tweener_Move.MoveBy(buttons.rate, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                        ),
                    buttons.rate.Sequence(
                        Tweener_Delay.Delay(buttons.rate, 0.5f),
                        Tweener_Color.Fade(buttons.rate, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                        )
                    );
            }
            else
            {
                // share button shake animation
                buttons.share.Sequence(
                    Tweener_Move.MoveBy(buttons.share, 0.1f, 10, 0).SetEase(Ease.InSine),
                    Tweener_Move.MoveBy(buttons.share, 0.1f, -20, 0).SetEase(Ease.InSine),
                    Tweener_Move.MoveBy(buttons.share, 0.1f, 20, 0).SetEase(Ease.InSine),
                    Tweener_Move.MoveBy(buttons.share, 0.1f, -10, 0).SetEase(Ease.InSine)
                    );
            }
        }

        /// <summary>
        /// Reacts only to failure, with the share shake; a true state does nothing here.
        /// </summary>
        private void OnLoadInterstitial(bool state)
        {
            if (!state)
            {
                // share button shake animation
                buttons.share.Sequence(
                    Tweener_Move.MoveBy(buttons.share, 0.1f, 10, 0).SetEase(Ease.InSine),
                    Tweener_Move.MoveBy(buttons.share, 0.1f, -20, 0).SetEase(Ease.InSine),
                    Tweener_Move.MoveBy(buttons.share, 0.1f, 20, 0).SetEase(Ease.InSine),
                    Tweener_Move.MoveBy(buttons.share, 0.1f, -10, 0).SetEase(Ease.InSine)
                    );
            }
        }

        /// <summary>
        /// Same effect as OnLoadVideoReward: on success a 150 promotion and share swapped for rate
        /// at y - 200 rising by 200, on failure a shake.
        /// </summary>
        private void OnInterstitial(bool state)
        {
            if (state)
            {
                // popup show currency promotion
                controller.popups.currency.promotion.Show(150);
                // share button animation
                float y = Node_Position.GetPositionY(buttons.share);
                // Interactions and tweens are stopped before the exit so the button neither takes
                // presses nor keeps an older tween while it leaves.
                buttons.share.SetInteractions(false);
                buttons.share.StopTweens(false);
                buttons.share.Spawn(
                    buttons.share.Sequence(
                        Tweener_Move.MoveBy(buttons.share, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f),
                        Tweener_Misc.Finish(buttons.share, delegate
                        {
                            buttons.share.Destroy(true);
                        })
                        ),
                    buttons.share.Sequence(
                        Tweener_Color.Fade(buttons.share, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                        )
                    );
                buttons.rate.Create(true);
                Node_Color.SetFade(buttons.rate, 0);
                Node_Position.SetPosition(buttons.rate, 0, y - 200);
                buttons.rate.SetInteractions(true);
                buttons.rate.Spawn(
                    buttons.rate.Sequence(
                        Tweener_Delay.Delay(buttons.rate, 0.5f),
                        Tweener_Move.MoveBy(buttons.rate, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                        ),
                    buttons.rate.Sequence(
                        Tweener_Delay.Delay(buttons.rate, 0.5f),
                        Tweener_Color.Fade(buttons.rate, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                        )
                    );
            }
            else
            {
                // share button shake animation
                buttons.share.Sequence(
                    Tweener_Move.MoveBy(buttons.share, 0.1f, 10, 0).SetEase(Ease.InSine),
                    Tweener_Move.MoveBy(buttons.share, 0.1f, -20, 0).SetEase(Ease.InSine),
                    Tweener_Move.MoveBy(buttons.share, 0.1f, 20, 0).SetEase(Ease.InSine),
                    Tweener_Move.MoveBy(buttons.share, 0.1f, -10, 0).SetEase(Ease.InSine)
                    );
            }
        }
    }
}
