/*
 * Screen is a Node with the same show and hide flow as Popup. The difference is that Show on an
 * already-created screen, or Hide on one not created, runs the callback at once. OnShow also logs
 * the screen's name through GGManager before running the stored callback.
 */
using System;
using UnityEngine;

using DG.Tweening;

namespace Telretor
{
	namespace Screens
	{
		public class Screen : Node
		{
			#region Protected variables

			protected Action showAction;
			protected Action hideAction;

			#endregion
			#region Public variables

			public static int randomFlag = 0;

			#endregion

			#region Show & Hide functions

			public void Show(Action action = null)
			{

				if (states.create == false)
				{
					// While a show tween exists, the call is dropped and its action never runs,
					// unlike the already-shown case below.
					if (GetTween("tween.show") == null)
					{
						showAction = action;

						if (CustomShow() == false)
						{
							Create();
							OnShow();
						}
					}
				}

				else
				{
					// Running the action right away lets callers that wait on it continue even
					// when no transition takes place.
					if (action != null)
						action();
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

				else
				{
					if (action != null)
						action();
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
				return (false);
			}

			public virtual bool CustomHide()
			{
				return (false);
			}

			public virtual void OnShow()
			{
				GGManager.Log("screen onshow:"+name);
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
					Debug.Log("Screen back");
				}
			}

			#endregion
		}
	}
}
