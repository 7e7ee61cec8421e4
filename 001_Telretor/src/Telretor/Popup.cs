/*
 * Popup is a Node shown and hidden through Show, Hide and Toggle. Show acts only when the node is
 * not created and no "tween.show" tween exists; it stores the callback, lets CustomShow take over,
 * and otherwise creates the node and calls OnShow, which runs the callback once and clears it.
 * Hide mirrors this with "tween.hide", Destroy and OnHide.
 */
using System;
using UnityEngine;

using DG.Tweening;

namespace Telretor
{
	namespace Popups
	{
		public class Popup : Node
		{
			#region Protected variables

			protected Action showAction;
			protected Action hideAction;

			#endregion

			#region Show & Hide functions

			public void Show(Action action = null)
			{
				// When the popup is already shown, or a show tween is running, the call is ignored
				// and the action is never run.
				if (states.create == false)
				{
					if (GetTween("tween.show") == null)
					{
						showAction = action;

						// An override that returns true takes over the showing, and the stored
						// action runs only if OnShow is called later.
						if (CustomShow() == false)
						{
							Create();
							OnShow();
						}
					}
				}
			}

			public void Hide(Action action = null)
			{
				if (states.create == true)
				{
					if (GetTween("tween.hide") == null)
					{
						hideAction = action;

						if (CustomHide() == false)
						{
							Destroy();
							OnHide();
						}
					}
				}
			}

			public void Toggle(Action action = null)
			{
				if (states.create == true)
				{
					Hide(action);
				}
            
				else
				{
					Show(action);
				}
			}

			public virtual bool CustomShow()
			{
				return false;
			}

			public virtual bool CustomHide()
			{
				return false;
			}

			public virtual void OnShow()
			{
				if (showAction != null)
				{
					showAction();
					showAction = null;
				}
			}

			public virtual void OnHide()
			{
				if (hideAction != null)
				{
					hideAction();
					hideAction = null;
				}
			}

			#endregion

			#region Unity events

			protected override void Update()
			{
				base.Update();

				if (Input.GetKeyDown(KeyCode.Escape))
				{
					Debug.Log("Popup back");
				}
			}

			#endregion
		}
	}
}
