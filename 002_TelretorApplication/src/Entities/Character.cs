/*
 * Player ball moved by the velocity it sets on itself each game update, built from speed plus two
 * decaying impulses, springboard and trampoline. After moving, each update checks whether the ball
 * has fallen too far below nearby plates or a trampoline, and if so ends the run. Contacts change
 * that state. Plates set speed and award perfect landings, trampolines bounce, springboards launch
 * and start the time bonus, boosts add speed and coins add currency. Each of these goes through
 * controller.counter, mission callbacks, camera field-of-view tweens and sounds. Landings drive
 * the streak visuals from the streak controller's index.
 */
using DG.Tweening;
using Telretor.Application;
using Telretor.Audio;
using Telretor.Platform;
using System;
using UnityEngine;

namespace Telretor.Application.Entities
{
    /// <summary>
    /// Персонаж
    /// </summary>
    public class Character : Ball
    {

        [Header("Audio sources references")]
        public AudioSources audioSources;

        [Serializable]
        public struct AudioSources
        {
            public AudioSource boost;
            public AudioSource plate;
            public AudioSource streak;
            public AudioSource streakAnimationStart;
            public AudioSource streakAnimationLoop;
            public AudioSource trampoline;
            public AudioSource springboard;
        }

        public AudioSourcesStates audioSourcesStates;

        [Serializable]
        public struct AudioSourcesStates
        {
            public Telretor.Audio.State coin;
        }

        [Header("Character references")]
        public Node trail1;
        public Node trail2;
        public Node streakAnimation1;
        public Node streakAnimation2;
        public Node content;
        public Node decoration;

        /// <summary>
        /// rotationDecreaseFactor comes off rotation every unpaused frame. speedDecreaseFactor
        /// comes off speed every airborne game update, never below speedMin. speedStart is the
        /// speed OnGame sets.
        /// </summary>
        [Header("Character settings")]
        public double rotationDecreaseFactor;
        public double speedDecreaseFactor;
        public double speedStart;
        public double speedMin;
        protected double speed;
        protected double rotation;
        /// <summary>
        /// springboard and trampoline are impulse weights set to 1 on contact and lowered by 0.01
        /// and 0.02 per game update; UpdateGame uses them as Lerp factors.
        /// </summary>
        protected double springboard;
        protected double trampoline;
        protected bool ground;
        /// <summary>
        /// boost starts true, is set by a boost pickup, is cleared by any ground contact, and adds
        /// 10 speed at the next springboard.
        /// </summary>
        protected bool boost;
        /// <summary>
        /// Streak intensity, tweened between 0 and 1 and written to the material's _Streak value
        /// every frame.
        /// </summary>
        protected float streak;

        protected override void OnCreate()
        {
            base.OnCreate();

            // Every run field is reset, so a recreated ball starts still, with boost, at the
            // origin, with streak particles stopped and trails emptied.
            ground = false;
            boost = true;

            springboard = 0;
            trampoline = 0;
            
            rotation = 0;
            speed = 0;
            streak = 0;

            this.SetScale(1);
            this.SetPosition(0, 0, 0);
            this.SetRotation(0, 0, 0);

            UpdateTexture();

            streakAnimation1.GetComponent<ParticleSystem>().Stop();
            streakAnimation2.GetComponent<ParticleSystem>().Stop();

            Node_Trail.ClearTrail(trail1.Create());
            Node_Trail.ClearTrail(trail2.Create());
        }

        protected override void OnDestroyed()
        {
            base.OnDestroyed();

            // Stops the streak loop sound started in OnLand so it does not outlive the ball.
            Sound.Stop(audioSources.streakAnimationLoop);
        }

        // Коллизия с платформой

        protected override void OnCollisionStayWithPlate(Collision collision, Plate plate)
        {
            base.OnCollisionStayWithPlate(collision, plate);
        }

        // Коллизия с платформой

        protected override void OnCollisionEnterWithPlate(Collision collision, Plate plate)
        {
            base.OnCollisionEnterWithPlate(collision, plate);
        }

        protected override void OnCollisionExitWithPlate(Collision collision, Plate plate)
        {
            base.OnCollisionExitWithPlate(collision, plate);
        }

        // Коллизия с трамплином

        protected override void OnCollisionEnterWithTrampoline(Collision collision, Trampoline trampoline)
        {
            base.OnCollisionEnterWithTrampoline(collision, trampoline);
            // Bounce: a random speed from 60 to 100 and an upward velocity of 100. trampoline is
            // set to 1, so UpdateGame subtracts Lerp(0, 10, trampoline) from vertical velocity
            // until it decays. The time bonus is paid before grounding.
            speed = Math.Random(60, 100);
            this.trampoline = 1;
            this.SetVelocityY(100);
            controller.counter.OnTimeFinish();
            OnGround(true);
            Sound.Play(audioSources.trampoline);
        }

        // Коллизия с трамплином

        protected override void OnCollisionExitWithTrampoline(Collision collision, Trampoline trampoline)
        {
            base.OnCollisionExitWithTrampoline(collision, trampoline);
            OnGround(false);
        }

        // Коллизия с монетой

        protected override void OnTriggerEnterWithCoin(Collider collider, Coin coin)
        {
            base.OnTriggerEnterWithCoin(collider, coin);

            // The coin is destroyed before counting, and its own audio source plays with
            // audioSourcesStates.coin.Update() as the third argument.
            coin.Destroy();
            controller.counter.OnCurrency();
            controller.controllers.mission.OnCurrency();
            Sound.Play(coin.audioSources.coin, 1, audioSourcesStates.coin.Update());
        }

        protected override void OnTriggerExitWithCoin(Collider collider, Coin coin)
        {
            base.OnTriggerExitWithCoin(collider, coin);
        }

        // Коллизия с платформой

        protected override void OnTriggerEnterWithPlate(Collider collider, Plate plate)
        {
            base.OnTriggerEnterWithPlate(collider, plate);

            // Landing takes the plate's speed and zeroes trampoline so the extra downward pull
            // stops. Every created plate with the same index as this one has its tweens stopped.
            speed = plate.GetSpeed();
            trampoline = 0;
            OnGround(true);

            foreach (Plate element in controller.elements.plate.GetElements())
            {
                if (element.states.create && element.GetIndex() == plate.GetIndex())
                {
                    element.StopTweens(false);
                }
            }

            controller.counter.OnTimeFinish();

            // A perfect landing means the ball is within 1 unit of the plate centre on x. The
            // streak index is read after plate.OnLand(true). Index 3 scores 100 * 9 = 900 and
            // passes 1 + 0.2 * 2 = 1.4 to Sound.Play; index 0 scores nothing.
            if (transform.position.x > plate.transform.position.x - 1 && transform.position.x < plate.transform.position.x + 1)
            {
                plate.OnLand(true);
                controller.screens.game.OnPerfect();
                controller.counter.OnScore((int) (100 * Math.Pow(controller.controllers.streak.GetIndex(), 2)));
                Sound.Play(audioSources.streak, 0.3f, 1 + 0.2f * (controller.controllers.streak.GetIndex() - 1));

            } else
            {
                plate.OnLand(false);
            }

            OnLand();


            // The allowed zone is half the plate width, 6 * scaleX / 2, less 0.1; outside it the
            // ball gets an upward velocity of 10. Example: with scaleX 2 the ball avoids the hop
            // within 5.9 of the centre.
            if (!(transform.position.x > plate.transform.position.x + 0.1 - 6 * plate.GetScaleX() / 2 && transform.position.x < plate.transform.position.x - 0.1 + 6 * plate.GetScaleX() / 2))
            {
                this.SetVelocityY(10);
            }

            Sound.Play(audioSources.plate);
        }

        protected override void OnTriggerExitWithPlate(Collider collider, Plate plate)
        {
            base.OnTriggerExitWithPlate(collider, plate);
            OnGround(false);
        }

        // Коллизия с трамплином

        protected override void OnTriggerEnterWithSpringboard(Collider collider, Springboard springboard)
        {
            base.OnTriggerEnterWithSpringboard(collider, springboard);

            OnGround(false);

            if (boost)
            {
                speed += 10;
            }

            // Launch: vertical velocity grows by speed squared over 100, so 50 adds 25, and with
            // boost 60 adds 36. speed then drops to 0 and springboard is set to 1, so forward
            // motion mostly comes from the Lerp(0, 80, springboard) term in UpdateGame.
            this.SetVelocity(this.GetVelocityX(), this.GetVelocityY() + Math.Pow(speed, 2) / 100, this.GetVelocityZ());
            this.springboard = 1;
            speed = 0;

            // The springboard zoom, to 70 and back to 60, runs only when no boost zoom exists, so
            // a boost keeps its wider zoom.
            if (controller.cameras.main.GetTween("animation.boost") == null)
            {
                controller.cameras.main.Sequence(controller.cameras.main.Field(0.3, 70).SetEase(Ease.InSine), controller.cameras.main.Field(2, 60).SetEase(Ease.InOutSine), controller.cameras.main.Name("animation.springboard"));
            }

            controller.counter.OnTimeStart();
            controller.controllers.mission.OnJump();
            Sound.Play(audioSources.springboard);
        }

        // Коллизия с ускорением

        protected override void OnTriggerEnterWithBoost(Collider collider, Boost boost)
        {
            base.OnTriggerEnterWithBoost(collider, boost);
            speed += 20;
            this.boost = true;
            // Both named camera tweens are stopped before the boost zoom starts: to 80 in 0.3 s,
            // then back to 60 over 5 s.
            controller.cameras.main.StopTween("animation.boost");
            controller.cameras.main.StopTween("animation.springboard");
            controller.cameras.main.Sequence(controller.cameras.main.Field(0.3, 80).SetEase(Ease.InSine), controller.cameras.main.Field(5, 60).SetEase(Ease.InOutSine), controller.cameras.main.Name("animation.boost"));
            controller.controllers.mission.OnBoost();
            Sound.Play(audioSources.boost);
        }

        protected override void OnTriggerExitWithSpringboard(Collider collider, Springboard springboard)
        {
            base.OnTriggerExitWithSpringboard(collider, springboard);
        }

        protected override void OnTriggerExitWithBoost(Collider collider, Boost boost)
        {
            base.OnTriggerExitWithBoost(collider, boost);
        }

        protected override void OnTriggerStayWithBoost(Collider collider, Boost boost)
        {
            base.OnTriggerStayWithBoost(collider, boost);
        }

        // Приземление на плацдарм

        protected virtual void OnLand()
        {
            // Captured before any flash, so each colour tween returns to the background colour at
            // the moment of landing.
            Color startColor = controller.cameras.main.GetColor();
            // Index 0 fades an active streak from 1 to 0, and index 1 or 2 flashes the camera dark
            // grey. Index 3 and above fades the streak in if it is off and flashes orange. Each
            // flash tweens back over 0.1 s.
            switch (controller.controllers.streak.GetIndex())
            {
                case 0:
                    if (streak > 0)
                    {
                        DOTween.To(delegate (float value)
                        {
                            streak = value;

                        }, 1, 0, 0.5f);
                    }

                    break;
                case 1:
                case 2:
                    controller.cameras.main.StopTween("animation.color");
                    controller.cameras.main.SetColor(0.1, 0.1, 0.1, 1);
                    controller.cameras.main.Sequence(controller.cameras.main.Color(0.1, startColor));
                    break;
                default:

                    if (streak <= 0)
                    {
                        DOTween.To(delegate (float value)
                        {
                            streak = value;

                        }, 0, 1, 0.5f);
                    }

                    controller.cameras.main.StopTween("animation.color");
                    controller.cameras.main.SetColor(1, 0.5f, 0, 1);
                    controller.cameras.main.Sequence(controller.cameras.main.Color(0.1, startColor));
                    break;
            }

            // Index 0 stops both particle effects and fades the loop out over 0.5 s before
            // stopping it. Index 2 starts the first particles, and 3 swaps to the second particles
            // and starts both sounds; other indices leave the effects as they are.
            switch (controller.controllers.streak.GetIndex())
            {
                case 0:
                    streakAnimation1.GetComponent<ParticleSystem>().Stop();
                    streakAnimation2.GetComponent<ParticleSystem>().Stop();

                    if (audioSources.streakAnimationLoop.isPlaying)
                    {
                        Sound.Fade(audioSources.streakAnimationLoop, 0.5, 1, 0, delegate (AudioSource source)
                        {
                            source.Stop();
                        });
                    }

                    break;
                case 1:
                    break;
                case 2:
                    streakAnimation1.GetComponent<ParticleSystem>().Play();
                    break;
                case 3:
                    streakAnimation1.GetComponent<ParticleSystem>().Stop();
                    streakAnimation2.GetComponent<ParticleSystem>().Play();

                    Sound.Play(audioSources.streakAnimationStart);
                    Sound.Play(audioSources.streakAnimationLoop, 1);
                    break;
            }

            // Trails are destroyed at index 2 and recreated empty at index 0, so they stay hidden
            // from a streak of 2 until the index returns to 0.
            switch (controller.controllers.streak.GetIndex())
            {
                case 0:

                    if (!trail1.states.create)
                    {
                        Node_Trail.ClearTrail(trail1.Create());
                    }

                    if (!trail2.states.create)
                    {
                        Node_Trail.ClearTrail(trail2.Create());
                    }

                    break;
                case 2:
                    trail1.Destroy();
                    trail2.Destroy();
                    break;
            }
        }

        // На земле

        protected virtual void OnGround(bool ground)
        {
            // Ground contact clears boost and vibrates. It also plays a one-off ring that grows
            // from 0.2 to 2 while fading to 0.1 in 0.13 s, unless one is still showing.
            this.ground = ground;

            if (this.ground)
            {
                boost = false;
                Telretor.Vibration.Vibrate();

                if (!decoration.states.create)
                {
                    decoration.Create();
                    decoration.SetScale(0.2);
                    decoration.SetFade(1);

                    decoration.Spawn(decoration.Sequence(decoration.Scale(0.13, 2)), decoration.Sequence(decoration.Fade(0.13, 0.1), decoration.Finish(delegate
                    {
                        decoration.Destroy();
                    })));
                }

                // While grounded, a loop named animation spawns a streak piece every 0.05 s;
                // leaving the ground stops it by that name.
                this.Sequence(this.Delay(0.05), this.Finish(delegate
                {
                    CharacterDecoration3 decoration = (CharacterDecoration3) controller.elements.characterDecoration3.Create();
                    double range = 10;
                    // The direction is mostly downward, with an x jitter of up to 0.25 either way.
                    // For x 0, Atan2(-1, 0) is -90° and adding 90 gives rotation 0. Each piece is
                    // stretched 1 to 3 on y and travels 10 units along the direction in 1 s before
                    // being destroyed.
                    Vector3 direction = new Vector3(Math.Random(-0.25f, 0.25f), -1, 0);
                    
                    decoration.SetParent(content, false);
                    decoration.element.StopTweens(false);
                    decoration.element.SetScale(0.5, Math.Random(1d, 3d), 1);
                    decoration.element.SetPosition(0, 0, 0.5);
                    decoration.element.SetRotation(0, 0, Math.Rad2Deg(Math.Atan2(direction.y, direction.x)) + 90);

                    decoration.element.Sequence(decoration.element.MoveBy(1, (float) (range * direction.x), (float) (range * direction.y), (float) (range * direction.z)), decoration.element.Finish(delegate
                    {
                        decoration.Destroy();
                    }));

                }), this.Name("animation"), this.Loops());

                // Running zoom tweens play ten times faster once grounded, so the zoom ends soon
                // after landing.
                if (controller.cameras.main.GetTween("animation.boost") != null)
                {
                    controller.cameras.main.GetTween("animation.boost").timeScale = 10;
                }

                if (controller.cameras.main.GetTween("animation.springboard") != null)
                {
                    controller.cameras.main.GetTween("animation.springboard").timeScale = 10;
                }
            }
            else
            {
                this.StopTween("animation");
            }
        }

        public virtual void OnMenu()
        {
        }

        public virtual void OnPrepare()
        {
            Create();
            this.SetSimulate(false);
        }

        public virtual void OnGame()
        {
            // Create runs OnCreate, which zeroes speed and rotation, so the start values must be
            // set after it.
            Create();
            this.SetSimulate(true);
            

            speed = speedStart;
            rotation = 20;

            // Half a second in, MakeScreenshot gets callbacks that point the main camera at
            // shareRenderTexture, render it once and set the target back to null.
            this.Sequence(this.Delay(0.5), this.Finish(delegate
            {
                Media.MakeScreenshot(controller.shareRenderTexture, delegate
                {
                    controller.cameras.main.SetRenderTexture(controller.shareRenderTexture);

                }, delegate
                {
                    controller.cameras.main.GetComponent<Camera>().Render();

                }, delegate
                {
                    controller.cameras.main.SetRenderTexture(null);

                }, 0, 0);
            }));

            controller.cameras.main.Sequence(controller.cameras.main.Field(1.5, 60).SetEase(Ease.OutSine));
        }

        public virtual void OnFinish()
        {
        }

        public virtual void OnRevive()
        {
        }

        public virtual void OnStore()
        {
        }

        public virtual void OnRent()
        {
        }

        public virtual void OnMore()
        {
        }

        public virtual void OnWheel()
        {
        }

        public virtual void OnCapture()
        {
        }

        public virtual void OnPromotion()
        {
        }

        public virtual void OnLose()
        {
            // Shrinks to 0 over 1 s, then Destroy leads to OnDestroyed, which stops the streak
            // loop.
            this.Sequence(this.Scale(1, 0), this.Finish(delegate
            {
                Destroy();
            }));
        }

        public virtual bool GetBoost()
        {
            return boost;
        }

        protected virtual void UpdateTexture()
        {
            // The path is Balls/ followed by the environment's ball index, for example Balls/3.
            this.SetTexture("Balls/" + controller.environment.index.ball.ToString());
        }

        public virtual void UpdateMenu()
        {
        }

        public virtual void UpdatePrepare()
        {
        }

        public virtual void UpdateGame()
        {
            // x velocity is kept. y gets Lerp(0, -0.01, springboard) minus Lerp(0, 10,
            // trampoline), and z is speed plus Lerp(0, 80, springboard). Both impulses then decay.
            this.SetVelocity(this.GetVelocityX(), this.GetVelocityY() + Math.Lerp(0, -0.01f, springboard) - Math.Lerp(0, 10, trampoline), speed + Math.Lerp(0, 80, springboard));
            springboard -= 0.01f;
            trampoline -= 0.02f;

            // On the ground, spin follows forward velocity, so 40 gives 20 per frame; in the air,
            // speed sinks toward speedMin.
            if (ground)
            {
                rotation = this.GetVelocityZ() / 2;
            } else
            {
                speed = Math.Max(speedMin, speed - speedDecreaseFactor);
            }

            // min and max start at the ball's height, so with no plate nearby the average equals
            // it and nothing happens. A created plate up to 12 behind the ball on z sets min, and
            // one up to 12 ahead or level sets max, each to plate height less 60. Example: one
            // plate at y 0 just behind gives min -60. At y -70 the average is -65 and the run is
            // lost; at -50 it is -55 and play goes on.
            float min = transform.position.y;
            float max = transform.position.y;
            float average = transform.position.y;
            
            foreach (Plate plate in controller.elements.plate.GetElements())
            {
                if (plate.states.create)
                {
                    if (transform.position.z > plate.transform.position.z && transform.position.z < plate.transform.position.z + 12)
                    {
                        min = plate.transform.position.y - 60;
                        continue;
                    }

                    if (transform.position.z > plate.transform.position.z - 12 && transform.position.z < plate.transform.position.z + 12)
                    {
                        max = plate.transform.position.y - 60;
                    }
                }
            }

            average = (min + max) / 2;

            if (transform.position.y < average)
            {
                controller.ChangeState(Controller.State.LOSE);
                return;
            }

            // A created trampoline within 3 on z and more than 40 above the ball also ends the
            // run.
            foreach (Trampoline trampoline in controller.elements.trampoline.GetElements())
            {
                if (trampoline.states.create && transform.position.z > trampoline.transform.position.z - 3 && transform.position.z < trampoline.transform.position.z + 3 && transform.position.y < trampoline.transform.position.y - 40)
                {
                    controller.ChangeState(Controller.State.LOSE);
                }
            }
        }

        public virtual void UpdateFinish()
        {
        }

        public virtual void UpdateRevive()
        {
        }

        public virtual void UpdateStore()
        {
        }

        public virtual void UpdateRent()
        {
        }

        public virtual void UpdateMore()
        {
        }

        public virtual void UpdateWheel()
        {
        }

        public virtual void UpdateCapture()
        {
        }

        public virtual void UpdatePromotion()
        {
        }

        protected virtual void UpdateRotation()
        {
            // Spins around the world x axis by rotation degrees each frame. Negative values give
            // no spin, while rotation keeps falling by rotationDecreaseFactor.
            transform.RotateAround(transform.position, Vector3.right, (float) Math.Max(0, rotation));
            rotation -= rotationDecreaseFactor;
        }

        protected virtual void UpdateContent()
        {
            // Copies the ball's position to content, which carries the streak pieces created in
            // OnGround.
            content.SetPosition(transform.position.x, transform.position.y, transform.position.z);
        }

        protected override void Update()
        {
            base.Update();

            // _Streak is updated every frame, paused or not; spin and content tracking run only
            // when not paused.
            GetComponents().meshRenderer.material.SetFloat("_Streak", streak);

            if (!pause.state)
            {
                UpdateRotation();
                UpdateContent();
            }
        }
    }
}
