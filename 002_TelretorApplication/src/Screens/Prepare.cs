/*
 * Tutorial overlay shown before play resumes. Showing fades the tutorial node in over 0.1 s and
 * returns false. Hiding pops in the game screen's pause button, fades the tutorial out, then
 * resumes the controller and tears the screen down, returning true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Telretor.Entities;

namespace Telretor.Application.Screens
{
    public class Prepare : Screen
    {

        // References -----------------------------------------------------------------------------

        [Header("Prepare references")]
        public Node tutorial;

        // Callbacks ------------------------------------------------------------------------------

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
        }

        // Override -------------------------------------------------------------------------------

        public override bool CustomShow()
        {
            // Objects creation
            tutorial.Create();

            // Background
            tutorial.SetFade(0.0f);
            tutorial.Sequence(
                tutorial.Fade(0.1f, 1.0f)
            );

            return false;
        }

        public override bool CustomHide()
        {
            // Pause
            controller.screens.game.buttons.pause.Create();
            controller.screens.game.buttons.pause.SetInteractions(true);
            controller.screens.game.buttons.pause.SetScale(0.0f);
            controller.screens.game.buttons.pause.Sequence(
                controller.screens.game.buttons.pause.Scale(0.1f, 1.0f)
            );

            // Background
            tutorial.Sequence(
                tutorial.Fade(0.1f, 0.0f),
                tutorial.Finish(() =>
                {
                    // controller.Resume runs only after the 0.1 s fade-out, and before OnHide and
                    // Destroy, so play restarts once the overlay is gone.
                    controller.Resume();
                    OnHide();
                    Destroy();
                })
            );

            return true;
        }

    }
}
