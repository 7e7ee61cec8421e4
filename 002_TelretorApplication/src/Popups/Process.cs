/*
 * A busy popup shown while an outside platform operation runs: an interstitial ad, the
 * leaderboards, a screenshot share, a purchase or a purchase restore. Show(Type, action,
 * parameter) picks the operation by type, shows the popup where needed, calls the platform API and
 * reports the result through action as true or false. Hide(pause, action) is used as a timeout
 * that closes the popup and reports after a fixed wait. CustomShow and CustomHide play the enter
 * and exit animations, and CustomHide destroys the popup once its tweens end.
 */
using UnityEngine;

using Telretor;
using Telretor.Entities;

using DG.Tweening;

namespace Telretor.Application.Popups
{
	public class Process : Popup
	{
		/// <summary>
		/// Selects which platform operation Show(Type, ...) performs; NONE matches no case, so Show
		/// does nothing and never calls action.
		/// </summary>
		public enum Type : int
		{
			NONE = 0,

			PROMOTION   = 1,
			SERVICES    = 2,
			SHARE       = 3,
			PURCHASE    = 4,
			PURCHASE_RESTORE  = 5
		}
		
		[Header("Process references")]
		public Node background;
		public Node decoration;
		
		public Process() {}
		
		public override void OnShow()
		{
			base.OnShow();
		}
		
		public override void OnHide()
		{
			base.OnHide();
		}
		
		/// <summary>
		/// The background fades from 0 to 1 over 0.2 s. The decoration grows from scale 0 to 1 over
		/// 0.2 s and turns by -100 per second in an incremental loop until the popup is destroyed.
		/// </summary>
		public override bool CustomShow()
		{
			background.Create(true);
			Node_Color.SetFade(background, 0);
			background.Sequence(Tweener_Color.Fade(background, 0.2, 1.0));
			
			decoration.Create(true);
			Node_Color.SetFade(decoration, 1.0);
			Node_Scale.SetScale(decoration, 0);
			Node_Rotation.SetRotation(decoration, 0);
			decoration.Spawn(
								decoration.Sequence(Tweener_Scale.Scale(decoration, 0.2, 1).SetEase(Ease.InOutSine)),
								decoration.Sequence(Tweener_Rotate.RotateBy(decoration, 1.0, 0, 0, -100), Tweener_Misc.Loops(decoration, LoopType.Incremental))
							);
			
			return false;
		}
		
		/// <summary>
		/// Both nodes fade or shrink over 0.2 s. OnHide and Destroy wait 0.3 s, so both tweens have
		/// ended before the popup is removed.
		/// </summary>
		public override bool CustomHide()
		{
			background.Sequence(Tweener_Color.Fade(background, 0.2, 0));
			decoration.Sequence(Tweener_Scale.Scale(decoration, 0.2, 0));
			Sequence(
						Tweener_Delay.Delay(this, 0.3),
						Tweener_Misc.Finish(this, () => 
						{
							OnHide();
							Destroy(true);
						})
					);
			
			return true;
		}
		
		/// <summary>
		/// The action is called exactly once on most paths. A PROMOTION request while the ad state
		/// is neither NONE nor REWARD returns without calling it.
		/// </summary>
		public virtual void Show(Type type, System.Action<bool> action, string parameter = "")
		{
			switch(type)
			{
				case Type.PROMOTION :
					switch(Telretor.Platform.Ad.state) 
					{
						case Telretor.Platform.Ad.State.NONE    : 
							break;
						case Telretor.Platform.Ad.State.REWARD  : 
							action(false);
							return;
						default : 
							return;
					}
					
					// Offline promotions report false and open nothing.
					if(Telretor.Platform.Internet.Status() == Telretor.Platform.Internet.Type.NONE)
					{
						action(false);
						break;
					}
					
					// An interstitial is shown only during GAME. In any other controller state the
					// promotion counts as done and reports true at once.
					switch(controller.p)
					{
						case Controller.State.GAME   : 
							Show(() => 
							{
								Telretor.Platform.Ad.Fetch(Telretor.Platform.Ad.Type.INTERSTITIAL);
								Telretor.Platform.Ad.Show(Telretor.Platform.Ad.Type.INTERSTITIAL, (bool state) =>
								{
									Hide();
									action(true);
								});
								// This 5 s timer is armed inside the same callback as the ad. When
								// it fires, it reports false and hides the interstitial.
								Hide(5.0, () =>
								{
									action(false);
									Telretor.Platform.Ad.Hide(Telretor.Platform.Ad.Type.INTERSTITIAL);
								});
							}); 
							break;
						default     : 
							action(true); 
							break;
					}
					
					break;
				case Type.SERVICES :
					if(Telretor.Platform.Internet.Status() == Telretor.Platform.Internet.Type.NONE)
					{
						action(false);
						break;
					}
					
					// When the platform reports Services.State() as false, the popup covers the
					// leaderboard call. The 5 s timeout below is armed at once, outside the Show
					// callback, and reports false.
					if(Telretor.Platform.Services.State() == false)
					{
						Show(() => 
						{
							Telretor.Platform.Services.ShowLeaderboards((bool b) =>
							{
								Hide();
							});
						});
						Hide(5.0, () =>
						{ 
							action(false);
						});
					}
					else
					{
						Telretor.Platform.Services.ShowLeaderboards();
						action(true);
					}
					
					break;
				case Type.SHARE :
					Show(() =>
					{
						Sequence(
									Tweener_Delay.Delay(this, 1.0),
									Tweener_Misc.Finish(this, () =>
									{
										// The three callbacks bind a temporary share camera to
										// controller.shareRenderTexture, render it and destroy it,
										// and then unbind the texture before the picture is saved
										// and shared 2 s later.
										Telretor.Platform.Media.MakeScreenshot(controller.shareRenderTexture, () =>
										{
											controller.cameras.share.Create(true);
											Node_Camera.SetRenderTexture(controller.cameras.share, controller.shareRenderTexture);
										}, () =>
										{
											controller.cameras.share.GetComponent<Camera>().Render();
											controller.cameras.share.Destroy(true);
										}, () =>
										{
											Node_Camera.SetRenderTexture(controller.cameras.share, null);
											
											Sequence(
														Tweener_Delay.Delay(this, 2),
														Tweener_Misc.Finish(this, () =>
														{
															Telretor.Platform.Media.SaveScreenshot();
															// The third argument adds the plural suffix: a best
															// score of 1 gives "point", and 0 or 3 give
															// "points".
															Telretor.Platform.Share.Picture(string.Format("OMG! I scored {0} point{2} in #SkyBall! Try to beat my score!\n{1}", 
																																controller.counter.values.score.best, 
																																Settings.GetStoreLink(),
																																controller.counter.values.score.best != 1 ? "s" : string.Empty
																														), 
																	(Telretor.Platform.Share.State state, Telretor.Platform.Share.Service service) => 
																	{
																		Hide(() => 
																		{ 
																			// Any share state other than CANCEL counts as
																			// success.
																			if(state != Telretor.Platform.Share.State.CANCEL)	
																			{ 
																				action(true); 
																			} 
																			else
																			{ 
																				action(false); 
																			}
																		});
																	}
															);
														})
													);
										}, 0, 0);
									})
								);
					});
					break;
				case Type.PURCHASE:
					// The 15 s timeout is armed before the popup is shown, so it also covers the 1
					// s delay before the purchase starts.
					Hide(15.0, () => { action(false); });
					Show(() =>
					{
						Sequence(
									Tweener_Delay.Delay(this, 1.0),
									Tweener_Misc.Finish(this, () =>
									{
										Telretor.Platform.Purchases.Purchase(parameter, (Telretor.Platform.Purchases.State state) =>
										{
											switch(state) 
											{
												// Only the PROCESS state reports success; every
												// other state reports false.
												case Telretor.Platform.Purchases.State.PROCESS:
													action(true);
													break;
												default :
													action(false);
													break;
											}
											Hide(() => { Debug.Log(state); });
										});
									})
								);
					});
					break;
				case Type.PURCHASE_RESTORE :
					Hide(15.0, () => { action(false); });
					Show(() =>
					{
						Sequence(
									Tweener_Delay.Delay(this, 1.0),
									Tweener_Misc.Finish(this, () =>
									{
										Telretor.Platform.Purchases.Restore((Telretor.Platform.Purchases.State state) =>
										{
											// Unlike PURCHASE, the result is reported only after
											// the popup has finished hiding.
											Hide(() =>
											{
												switch(state) 
												{
													case Telretor.Platform.Purchases.State.PROCESS:
														action(true);
														break;
													default :
														action(false);
														break;
												}
											});
										});
									})
								);
					});
					break;
			}
		}
		
		/// <summary>
		/// Waits pause seconds, then hides the popup and runs action from Hide's completion
		/// callback.
		/// </summary>
		public virtual void Hide(double pause, System.Action action)
		{
			Sequence(
						Tweener_Delay.Delay(this, pause),
						Tweener_Misc.Finish(this, () => { Hide(() => { action(); }); })
					);
		}
	}
}
