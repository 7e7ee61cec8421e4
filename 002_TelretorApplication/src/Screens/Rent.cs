/*
 * Screen with empty button and text groups: OnShow and OnHide only forward to the base class,
 * while CustomShow and CustomHide start no animation and return false, unlike the other screens,
 * whose CustomHide returns true after starting one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Telretor.Entities;

namespace Telretor.Application.Screens
{
    public class Rent : Screen
    {

        // References -----------------------------------------------------------------------------

        [Header("Rent references")]
        public Buttons buttons;
        /// <summary>
        /// Both serialized structs have no members, so there is nothing to assign in the inspector.
        /// </summary>
        public Texts texts;

        // Structures -----------------------------------------------------------------------------

        [System.Serializable]
        public struct Buttons
        {
        }

        [System.Serializable]
        public struct Texts
        {
        }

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
            return false;
        }

        public override bool CustomHide()
        {
            return false;
        }
    }
}
