/*
 * Settings screen: it animates a background, title, close button and three staggered social
 * buttons into place, mirrors the sound, music, vibration and ad-removal states onto its controls,
 * and forwards taps to the audio, vibration, platform and purchase-popup services. Showing goes
 * through CustomShow, which creates the nodes and calls OnShow only once the background fade
 * completes. Hiding goes through CustomHide, which fades the background and only then calls OnHide
 * and Destroy. UpdateButtons syncs all four controls at once, and on devices without vibration
 * support it also strips the screen down to its audio rows.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Telretor.Entities;
using Telretor.Application.Misc;

namespace Telretor.Application.Screens
{
    public class More : Screen
    {

        // References -----------------------------------------------------------------------------

        [Header("More references")]
        public Buttons buttons;
        /// <summary>
        /// Serialized groups of the screen's buttons and labels; as public serializable structs
        /// their members are filled in from the scene, and the code here never looks them up.
        /// </summary>
        public Texts texts;

        [Header("More references")]
        public Node decoration1;
        /// <summary>
        /// decoration2 and decoration3 are never created or animated here; they are only
        /// deactivated by UpdateButtons when vibration is unsupported.
        /// </summary>
        public Node decoration2;
        public Node decoration3;
        public Node background;
        /// <summary>
        /// application is created in CustomShow and destroyed in OnHide, so it lives for one
        /// showing of the screen and is never animated.
        /// </summary>
        public Node application;

        // Structures -----------------------------------------------------------------------------

        [Serializable]
        public struct Buttons
        {
            public Button facebook;
            public Button twitter;
            public Button instagram;
            public Button services;
            public Button restore;
            public Button ad;
            public Button close;
            public Misc.Buttons.Switch sound;
            public Misc.Buttons.Switch music;
            public Misc.Buttons.Switch vibration;
        }

        [Serializable]
        public struct Texts
        {
            public Text title;
            public Text sound;
            public Text music;
            public Text vibration;
        }

        // Callbacks ------------------------------------------------------------------------------

        public override void OnShow()
        {
            // Runs from the end of the background fade-in in CustomShow, so the log call and
            // showAD(5) happen 0.2 s after the screen starts appearing, not at creation.
            GGManager.Log("设置");
            GGManager.showAD(5);
            base.OnShow();
        }

        public override void OnHide()
        {
            // Called from CustomHide's fade callback just before Destroy; the three social buttons
            // and the application node are destroyed here because CustomShow created each of them
            // on its own.
            base.OnHide();
            buttons.facebook.Destroy();
            buttons.twitter.Destroy();
            buttons.instagram.Destroy();
            application.Destroy();
        }

        // Override -------------------------------------------------------------------------------

        public override bool CustomShow()
        {
            // Objects creation
            Create();
            application.Create();
            background.Create();

            // Background
            background.SetFade(0.0f);
            // The background starts fully transparent and fades to opaque over 0.2 s; OnShow runs
            // only at the end of that fade.
            background.Sequence(
                background.Fade(0.2f, 1.0f),
                background.Finish(() => { OnShow(); })
            );

            // Decoration
            decoration1.Create();
            // The decoration starts at (0, 400) and springs toward (0, 90) over 0.6 s with an
            // elastic ease that overshoots before settling.
            decoration1.SetPosition(0.0f, 400.0f);
            decoration1.Sequence(
                decoration1.Move(0.6f, 0.0f, 90.0f, 0.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
            );

            // Texts
            texts.title.Create();
            // The title starts at y=90 and moves by -245, so it settles at y=-155; the close
            // button below uses the same offset and ends at (110, -155).
            texts.title.SetPosition(0.0f, 90.0f);
            texts.title.Sequence(
                texts.title.MoveBy(0.6f, 0.0f, -245.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
            );

            // Buttons
            buttons.close.Create();
            buttons.close.SetPosition(110.0f, 90.0f);
            // Interactions on the close button are switched on only when its drop finishes, so
            // OnClose cannot be triggered mid-animation.
            buttons.close.Sequence(
                buttons.close.MoveBy(0.6f, 0.0f, -245.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f),
                buttons.close.Finish(() => { buttons.close.SetInteractions(true); })
            );

            // Buttons
            buttons.facebook.Create();
            // StopTweens clears tweens from any earlier showing before position and fade are
            // reset, so a new animation does not run alongside an old one.
            buttons.facebook.StopTweens();
            buttons.facebook.SetPosition(-150.0f, 270.0f);
            buttons.facebook.SetFade(0.0f);
            // Spawn runs the fade and the move side by side: the button rises 100 units from y=270
            // to y=370 while fading in over 0.2 s, then becomes interactive.
            buttons.facebook.Spawn(
                buttons.facebook.Sequence(
                    buttons.facebook.Delay(00.0f),
                    buttons.facebook.Fade(0.2f, 1.0f).SetEase(Ease.InOutSine)
                ),
                buttons.facebook.Sequence(
                    buttons.facebook.Delay(00.0f),
                    buttons.facebook.MoveBy(0.6f, 0.0f, 100.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f),
                    buttons.facebook.Finish(() => { buttons.facebook.SetInteractions(true); })
                )
            );

            // Buttons
            buttons.twitter.Create();
            buttons.twitter.StopTweens();
            buttons.twitter.SetPosition(0.0f, 270.0f);
            buttons.twitter.SetFade(0.0f);
            // The middle and right buttons repeat the pattern with 0.1 s and 0.2 s delays,
            // staggering the row at x=-150, 0 and 150; their fades take 0.6 s with an elastic ease
            // instead of the first button's 0.2 s sine.
            buttons.twitter.Spawn(
                buttons.twitter.Sequence(
                    buttons.twitter.Delay(0.1f),
                    buttons.twitter.Fade(0.6f, 1.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
                ),
                buttons.twitter.Sequence(
                    buttons.twitter.Delay(0.1f),
                    buttons.twitter.MoveBy(0.6f, 0.0f, 100.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f),
                    buttons.twitter.Finish(() => { buttons.twitter.SetInteractions(true); })
                )
            );

            // Buttons
            buttons.instagram.Create();
            buttons.instagram.StopTweens();
            buttons.instagram.SetPosition(150.0f, 270.0f);
            buttons.instagram.SetFade(0.0f);
            buttons.instagram.Spawn(
                buttons.instagram.Sequence(
                    buttons.instagram.Delay(00.2f),
                    buttons.instagram.Fade(0.6f, 1.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
                ),
                buttons.instagram.Sequence(
                    buttons.instagram.Delay(00.2f),
                    buttons.instagram.MoveBy(0.6f, 0.0f, 100.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f),
                    buttons.instagram.Finish(() => { buttons.instagram.SetInteractions(true); })
                )
            );

            // Once the social buttons' tweens have been started, each descendant transform (only
            // active ones, by Unity's default) is logged by name, and the objects named
            // button.instagram, button.twitter and button.facebook are deactivated, so those
            // buttons stay hidden whatever their tweens do.
            Transform[] children = GetComponentsInChildren<Transform>();
            foreach (Transform child in children)
            {
                Debug.Log("[*&^%$#@!`] Screen More's child: " + child.name);
                if (child.name.Equals("button.instagram") || child.name.Equals("button.twitter") || child.name.Equals("button.facebook")) child.gameObject.SetActive(false);
            }

            // Buttons
            UpdateButtons();

            return true;
        }

        /// <summary>
        /// Hiding is only a 0.1 s fade of the background; OnHide and then Destroy wait for that
        /// fade to end, so the other nodes stay as they are until the screen is destroyed.
        /// </summary>
        public override bool CustomHide()
        {

            // Background
            background.Sequence(
                background.Fade(0.1f, 0.0f),
                background.Finish(() =>
                {
                    OnHide();
                    Destroy();
                })
            );

            return true;
        }

        // Callbacks ------------------------------------------------------------------------------

        public virtual void OnClose()
        {
            // Hide gets a callback that moves the controller to State.NONE, so closing this screen
            // goes to NONE wherever it was opened from.
            Hide(() => controller.ChangeState(Controller.State.NONE));
        }

        public virtual void OnFacebook()
        {
            Platform.Media.OpenFacebook();
        }

        public virtual void OnTwitter()
        {
            Platform.Media.OpenTwitter();
        }

        public virtual void OnInstagram()
        {
            Platform.Media.OpenInstagram();
        }

        public virtual void OnSound()
        {
            // The toggles only flip the underlying state; UpdateSound, UpdateMusic and
            // UpdateVibration refresh the switches, and these handlers do not call them.
            Audio.Sound.ChangeState();
        }

        public virtual void OnMusic()
        {
            Audio.Music.ChangeState();
        }

        public virtual void OnVibration()
        {
            Vibration.ChangeState();
            // Feedback plays only when vibration has just been turned on: a PHONE vibration at
            // once, then a PEEK vibration 0.1 s later on the controller's sequence. Turning it off
            // vibrates nothing.
            if (Vibration.state != Vibration.State.ENABLE) return;
            controller.Sequence(
                controller.Delay(0.0f),
                controller.Finish(() => Vibration.Vibrate(Vibration.Style.PHONE)),
                controller.Delay(0.1f),
                controller.Finish(() => Vibration.Vibrate(Vibration.Style.PEEK))
            );
        }

        public virtual void OnServices()
        {
            // The popup reports success through state. On failure the services button shakes by
            // +10, -20, +20 and -10 units horizontally, 0.4 s in all, and ends where it began
            // because the offsets sum to zero; OnRestore and OnAd use the same shake.
            controller.popups.process.Show(Popups.Process.Type.SERVICES, (state) => 
            {
                if (!state)
                {
                    buttons.services.Sequence(
                        buttons.services.MoveBy(0.1f, 10.0f, 0.0f).SetEase(Ease.InSine),
                        buttons.services.MoveBy(0.1f, -20.0f, 0.0f).SetEase(Ease.InSine),
                        buttons.services.MoveBy(0.1f, 20.0f, 0.0f).SetEase(Ease.InSine),
                        buttons.services.MoveBy(0.1f, -10.0f, 0.0f).SetEase(Ease.InSine)
                    );
                }
            });
        }

        public virtual void OnRestore()
        {
            // Same flow as OnServices, but for restoring purchases; a successful restore leaves
            // the screen unchanged.
            controller.popups.process.Show(Popups.Process.Type.PURCHASE_RESTORE, (state) => 
            {
                if (!state)
                {
                    buttons.restore.Sequence(
                        buttons.restore.MoveBy(0.1f, 10.0f, 0.0f).SetEase(Ease.InSine),
                        buttons.restore.MoveBy(0.1f, -20.0f, 0.0f).SetEase(Ease.InSine),
                        buttons.restore.MoveBy(0.1f, 20.0f, 0.0f).SetEase(Ease.InSine),
                        buttons.restore.MoveBy(0.1f, -10.0f, 0.0f).SetEase(Ease.InSine)
                    );
                }
            });
        }

        public virtual void OnAd()
        {
            // Purchase request tagged "noads". On success ads are disabled and UpdateAd greys out
            // and disables this button, so it cannot be bought again from this screen.
            controller.popups.process.Show(Popups.Process.Type.PURCHASE, (state) => 
            {
                if (state)
                {
                    Platform.Ad.Disable();
                    UpdateAd();
                }
                else
                {
                    buttons.ad.Sequence(
                        buttons.ad.MoveBy(0.1f, 10.0f, 0.0f).SetEase(Ease.InSine),
                        buttons.ad.MoveBy(0.1f, -20.0f, 0.0f).SetEase(Ease.InSine),
                        buttons.ad.MoveBy(0.1f, 20.0f, 0.0f).SetEase(Ease.InSine),
                        buttons.ad.MoveBy(0.1f, -10.0f, 0.0f).SetEase(Ease.InSine)
                    );
                }
            }, "noads");
        }


        public virtual void OnMediations()
        {
            // Requests an interstitial ad directly, with no popup and no state check.
            Platform.Ad.Show(Platform.Ad.Type.INTERSTITIAL);
        }

        // Functions ------------------------------------------------------------------------------

        protected virtual void UpdateAd()
        {
            // ENABLE tints the button amber (RGB 1, 0.725, 0) and makes it clickable; DISABLE
            // greys it (0.486 on each channel) and blocks clicks. Any other state falls through
            // the switch and leaves the button as it was.
            switch (Platform.Ad.state)
            {
                case Platform.Ad.State.ENABLE:
                    buttons.ad.SetInteractions(true);
                    buttons.ad.SetColor(1.0f, 0.7254902f, 0.0f, 1.0f);
                    break;
                case Platform.Ad.State.DISABLE:
                    buttons.ad.SetInteractions(false);
                    buttons.ad.SetColor(0.4862745f, 0.4862745f, 0.4862745f, 1.0f);
                    break;
            }
        }

        protected virtual void UpdateSound()
        {
            // Maps the audio state onto the switch one to one, and any other state leaves the
            // switch untouched; UpdateMusic and UpdateVibration follow the same pattern for their
            // own states.
            switch (Audio.Sound.state)
            {
                case Audio.Sound.State.ENABLE:
                    buttons.sound.ChangeState(Misc.Buttons.Switch.State.ENABLE);
                    break;
                case Audio.Sound.State.DISABLE:
                    buttons.sound.ChangeState(Misc.Buttons.Switch.State.DISABLE);
                    break;
            }
        }

        protected virtual void UpdateMusic()
        {
            switch (Audio.Music.state)
            {
                case Audio.Music.State.ENABLE:
                    buttons.music.ChangeState(Misc.Buttons.Switch.State.ENABLE);
                    break;
                case Audio.Music.State.DISABLE:
                    buttons.music.ChangeState(Misc.Buttons.Switch.State.DISABLE);
                    break;
            }
        }

        protected virtual void UpdateVibration()
        {
            switch (Vibration.state)
            {
                case Vibration.State.ENABLE:
                    buttons.vibration.ChangeState(Misc.Buttons.Switch.State.ENABLE);
                    break;
                case Vibration.State.DISABLE:
                    buttons.vibration.ChangeState(Misc.Buttons.Switch.State.DISABLE);
                    break;
            }
        }

        public virtual void UpdateButtons()
        {
            // The four refreshes run first, so the switches are in sync even if the branch below
            // then destroys the vibration row.
            UpdateAd();
            UpdateSound();
            UpdateMusic();
            UpdateVibration();
            // Vibration.Support() decides the layout. With support, the vibration label and switch
            // are created. Without it they are destroyed, and the ad, restore, social and services
            // buttons, the application node and all three decorations are deactivated too, leaving
            // the title, the sound and music rows and the close button.
            if (Vibration.Support())
            {
                texts.vibration.Create();
                buttons.vibration.Create();
            }
            else
            {
                texts.vibration.Destroy();
                buttons.vibration.Destroy();

                // Disable services, ads for a while
                buttons.ad.gameObject.SetActive(false);
                buttons.restore.gameObject.SetActive(false);
                buttons.facebook.gameObject.SetActive(false);
                buttons.twitter.gameObject.SetActive(false);
                buttons.instagram.gameObject.SetActive(false);
                buttons.services.gameObject.SetActive(false);
                application.gameObject.SetActive(false);
                decoration1.gameObject.SetActive(false);
                decoration2.gameObject.SetActive(false);
                decoration3.gameObject.SetActive(false);
                // Labels get these fixed strings only in the unsupported branch; with vibration
                // support they keep whatever text they already had.
                texts.title.SetText("设置");
                texts.sound.SetText("音效");
                texts.music.SetText("音乐");
            }
        }

    }
}
