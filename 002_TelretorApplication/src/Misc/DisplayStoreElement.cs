/*
 * Shows one store item as a button and turns clicks into the action that item's state and category
 * call for. A click can select the item, leave the store, open a social page, play a rewarded
 * video, or buy with currency. On failure it shakes the element and points at the video button.
 * SetItem must come first, since every other method reads item. OnUpdateData rebuilds the overlays
 * and images in several passes over item.state: it first removes the overlay for the other
 * selection state, then adds base overlays, state-specific overlays and finally the item image.
 * ChangeState updates the item and asks the store screen to refresh.
 */
using System;
using UnityEngine;
using DG.Tweening;

using Telretor.Entities;
using Telretor.Platform;
using Telretor.Audio;
using Telretor.Application.Entities;

namespace Telretor.Application.Misc
{
	public class DisplayStoreElement : Telretor.Entities.Button
	{
		#region Variables

		// -----------------------------------------------
		// Public
		// -----------------------------------------------

		[Header("Entity references")]
		public Controller controller;

		/// <summary>
		/// Each overlay is created and destroyed independently. Its states.create flag is read
		/// throughout to tell whether it is currently shown.
		/// </summary>
		[Header("DisplayStoreElement references")]
		public States states;
		public Elements elements;

		[Header("DisplayStoreElement audio references")]
		public Audio audio;

		[Serializable]
		public struct States
		{
			public DisplayStoreElementState random;
			public DisplayStoreElementState facebook;
			public DisplayStoreElementState instagram;
			public DisplayStoreElementState twitter;
			public DisplayStoreElementState youtube;
			public DisplayStoreElementState currency;
			public DisplayStoreElementState video;
			public DisplayStoreElementState flag;
			public DisplayStoreElementState mission;
			public DisplayStoreElementState normal;
			public DisplayStoreElementState select;
			public DisplayStoreElementState update;
		}

		[Serializable]
		public struct Elements
		{
			public Node random;
			public Node ball;
			public Node plate;
		}

		[Serializable]
		public struct Audio 
		{
			public AudioSource cancel;
			public AudioSource error;
			public AudioSource selected;
		}

		// -----------------------------------------------
		// Protected
		// -----------------------------------------------

		protected Item item;

		#endregion
		#region Methods

		// -----------------------------------------------
		// Entity
		// -----------------------------------------------

		protected override void OnCreate()
		{
			base.OnCreate();
		}

		protected override void OnDestroyed()
		{
			base.OnDestroyed();
		}

		// -----------------------------------------------
		// Button
		// -----------------------------------------------

		protected override void OnPointerClick()
		{
			base.OnPointerClick();

			switch (item.state)
			{
				// Clicking the already selected item hides the store. The controller state changes
				// only when the hide finishes.
				case Item.State.SELECTED :

					controller.screens.store.Hide(()=>
					{
						controller.ChangeState(Controller.State.NONE);
					});

				break;
				// A selected sound plays here, which is why OnPointerClickAudio skips the default
				// click sound for this state.
				case Item.State.NORMAL : ChangeState(Item.State.SELECTED);                                         Sound.Play(audio.selected, -1, -1); break;
				case Item.State.LOCKED : 

					switch (item.category)
					{
						case Item.Category.SOCIAL :

							switch (item.action)
							{
								case Item.Action.FACEBOOK  : Media.OpenPublisherFacebook();  break;
								case Item.Action.INSTAGRAM : Media.OpenPublisherInstagram(); break;
								case Item.Action.TWITTER   : Media.OpenPublisherTwitter();   break;
								case Item.Action.YOUTUBE   : Media.OpenPublisherYoutube();   break;
							}

							// After a 0.2 s delay the unlock popup is shown, and the item becomes
							// selected only when the popup's callback runs.
							controller.Sequence
							(
								Tweener_Delay.Delay(controller, 0.2),
								Tweener_Misc.Finish(controller, ()=>
								{
									controller.popups.unlock.index.Show(item.index, item.type, ()=>
									{
										ChangeState(Item.State.SELECTED);
									});
								})
							);

						break;
						default : 

							// The checks run in order: remaining videos first, then the mission
							// requirement, then price. An item with videos left is never bought
							// with currency from this click.
							if (item.video > 0)
							{
								// The first callback reports whether the reward was earned; each
								// earned view removes one from item.video, saves, and redraws. The
								// second callback shows the process popup while its flag is true
								// and hides it otherwise.
								Ad.Show(Ad.Type.VIDEO_REWARDED, (state)=>
								{
									if (state)
									{
										item.video--;
										item.Save(false);

										OnUpdateData();
									}
								}, (state)=>
								{
									if (state)
									{
										controller.popups.process.Show(null);
									}
									else
									{
										controller.popups.process.Hide(null);
									}
								});
							}
							else if (item.missions > controller.controllers.mission.GetCompleteMissions()) {}
							else
							{
								// The price is taken and saved before the unlock popup opens.
								// Selection waits for the popup callback.
								if (controller.counter.values.currency >= item.price)
								{
									controller.counter.OnCurrency(-item.price);
				            		controller.counter.Save();

				            		controller.popups.unlock.index.Show(item.index, item.type, ()=>
				            		{
				            			ChangeState(Item.State.SELECTED);
				            		});
								}
								else
								{
									// The shake moves +10, −20, +20, −10, so the element ends
									// where it started after 0.4 s.
									Sequence
					            	(
					            		Tweener_Move.MoveBy(this, 0.1,  10, 0).SetEase(Ease.InSine),
					            		Tweener_Move.MoveBy(this, 0.1, -20, 0).SetEase(Ease.InSine),
					            		Tweener_Move.MoveBy(this, 0.1,  20, 0).SetEase(Ease.InSine),
					            		Tweener_Move.MoveBy(this, 0.1, -10, 0).SetEase(Ease.InSine)
					            	);

					            	// The currency counter starts the same shake at 0.4 s, as the
					            	// element's shake ends.
					            	controller.counter.currency.Sequence
					            	(
					            		Tweener_Delay.Delay(controller.counter.currency, 0.4),
					            		Tweener_Move.MoveBy(controller.counter.currency, 0.1,  10, 0).SetEase(Ease.InSine),
					            		Tweener_Move.MoveBy(controller.counter.currency, 0.1, -20, 0).SetEase(Ease.InSine),
					            		Tweener_Move.MoveBy(controller.counter.currency, 0.1,  20, 0).SetEase(Ease.InSine),
					            		Tweener_Move.MoveBy(controller.counter.currency, 0.1, -10, 0).SetEase(Ease.InSine)
					            	);

					            	// At 0.6 s the store's video button grows to 1.3 and settles
					            	// at 1.2 while wobbling ±10 degrees. The rotation also nets to
					            	// zero.
					            	controller.screens.store.buttons.video.Spawn
					            	(
					            		controller.screens.store.buttons.video.Sequence(
					            			Tweener_Delay.Delay(controller.screens.store.buttons.video, 0.4+0.2),
					            			Tweener_Scale.Scale(controller.screens.store.buttons.video, 0.4, 1.3).SetEase(Ease.InSine),
					            			Tweener_Scale.Scale(controller.screens.store.buttons.video, 0.1, 1.2).SetEase(Ease.InOutSine)
					            		),
					            		controller.screens.store.buttons.video.Sequence(
					            			Tweener_Delay.Delay(controller.screens.store.buttons.video, 0.4+0.2),
					            			Tweener_Rotate.RotateBy(controller.screens.store.buttons.video, 0.1, -10),
					            			Tweener_Rotate.RotateBy(controller.screens.store.buttons.video, 0.1,  20),
					            			Tweener_Rotate.RotateBy(controller.screens.store.buttons.video, 0.1, -20),
					            			Tweener_Rotate.RotateBy(controller.screens.store.buttons.video, 0.1,  10)
					            		)
					            	);

					            	// The error sound plays at once and the cancel sound at 0.5 s.
					            	Sequence
					            	(
					            		Tweener_Delay.Delay(this, 0.4+0.1),
					            		Tweener_Misc.Finish(this, ()=>
					            		{
					            			Sound.Play(audio.cancel, -1, -1);
					            		})
					            	);

					            	Sound.Play(audio.error, -1, -1);
								}
							}

						break;
					}
				break;
			}
		}

		// -----------------------------------------------
		// OnPointerClickAudio
		// -----------------------------------------------

		protected override void OnPointerClickAudio()
		{
			// Only a selected item uses the base click audio; other states play their own sounds
			// or none.
			switch (item.state)
			{
				case Item.State.SELECTED : base.OnPointerClickAudio(); break;
				default : break;
			}
		}

		// -----------------------------------------------
		// OnUpdateData
		// -----------------------------------------------

		public virtual void OnUpdateData()
		{
			// Pass one shrinks away the overlay that does not belong: normal for a selected item,
			// select otherwise. Each is destroyed once its 0.2 s scale reaches 0.
			switch (item.state)
			{
				case Item.State.SELECTED :

					if (states.normal.states.create)
					{
						states.normal.Sequence(
							Tweener_Scale.Scale(states.normal, 0.2, 0).SetEase(Ease.InSine),
							Tweener_Misc.Finish(states.normal, ()=>
							{
								states.normal.Destroy();
							})
						);
					}

				break;
				default : 

					if (states.select.states.create)
					{
						states.select.Sequence(
							Tweener_Scale.Scale(states.select, 0.2, 0).SetEase(Ease.InSine),
							Tweener_Misc.Finish(states.select, ()=>
							{
								states.select.Destroy();
							})
						);
					}

				break;
			}

			switch (item.state)
			{
				case Item.State.SELECTED :
				break;
				default :
				
					// The normal overlay is rebuilt if absent or mid-shrink (scale below 1). This
					// undoes a shrink started by pass one on an earlier update.
					if (states.normal.states.create == false || states.normal.GetScale() < 1)
					{
						states.normal.Create();

						states.normal.SetScale(0.0);
						states.normal.SetFade(0.0);
						states.normal.SetPosition(0.0, 0.0);

						states.normal.Spawn
						(
							states.normal.Sequence(
								Tweener_Scale.Scale(states.normal, 0.6, 1).SetEase(Ease.OutElastic, 0f, 0.6f)
							),
							states.normal.Sequence(
								Tweener_Color.Fade(states.normal, 0.6, 1).SetEase(Ease.OutElastic, 0f, 0.6f)
							)
						);
					}

					switch (item.action)
					{
						case Item.Action.RANDOM :

							// The random overlay pops in from (0, −100) to full scale and opacity
							// over 0.6 s.
							if (states.random.states.create == false || states.random.GetScale() < 1)
							{
								states.random.Create();

								states.random.StopTweens(false);

								states.random.SetScale(0.0);
								states.random.SetFade(0.0);
								states.random.SetPosition(0.0, -100.0);

								states.random.Spawn
								(
									states.random.Sequence(
										Tweener_Scale.Scale(states.random, 0.6, 1).SetEase(Ease.OutElastic, 0f, 0.6f)
									),
									states.random.Sequence(
										Tweener_Color.Fade(states.random, 0.6, 1).SetEase(Ease.OutElastic, 0f, 0.6f)
									)
								);
							}

						break;
					}

				break;
			}

			// Pass three handles per-state overlays. For a locked item, the category decides which
			// overlay to create.
			switch (item.state)
			{
				case Item.State.NORMAL :

					// Returning to NORMAL fades the currency overlay out while moving it 100 up,
					// then destroys it when the move finishes.
					if (states.currency.states.create)
					{
						states.currency.Spawn
						(
							states.currency.Sequence(
								Tweener_Color.Fade(states.currency, 0.6, 0).SetEase(Ease.InElastic, 0f, 0.6f)
							),
							states.currency.Sequence(
								Tweener_Move.MoveBy(states.currency, 0.6, 0, 100).SetEase(Ease.InElastic, 0f, 0.6f),
								Tweener_Misc.Finish(states.currency, ()=>
								{
									states.currency.Destroy();
								})
							)
						);
					}

				break;
				case Item.State.SELECTED :

					states.select.Create();

					states.select.SetScale(0.0);
					states.select.SetFade(0.0);
					states.select.SetPosition(0.0, 0.0);

					states.select.Spawn
					(
						states.select.Sequence(
							Tweener_Scale.Scale(states.select, 0.6, 1).SetEase(Ease.OutElastic, 0f, 0.6f)
						),
						states.select.Sequence(
							Tweener_Color.Fade(states.select, 0.6, 1).SetEase(Ease.OutElastic, 0f, 0.6f)
						)
					);
				
				break;
				case Item.State.LOCKED :

					switch (item.category)
					{
						case Item.Category.SOCIAL :

							switch (item.action)
							{
								case Item.Action.FACEBOOK  : states.facebook.Create();  break;
								case Item.Action.INSTAGRAM : states.instagram.Create(); break;
								case Item.Action.TWITTER   : states.twitter.Create();   break;
								case Item.Action.YOUTUBE   : states.youtube.Create();   break;
							}

						break;
						case Item.Category.CURRENCY : states.currency.Create(item); break;
						case Item.Category.FLAG     : states.flag.Create(item);     break;
						case Item.Category.VIDEO    : 

							// With no videos left, a video item goes straight to the unlock popup
							// instead of showing an overlay.
							if (item.video > 0)
							{
								states.video.Create(item);
							} 
							else 
							{
								controller.popups.unlock.index.Show(item.index, item.type, ()=>
								{
									ChangeState(Item.State.SELECTED);
								});
							}

						break;
						case Item.Category.MISSION : 

							// Once enough missions are complete, a mission item swaps its mission
							// overlay for the currency overlay. This lets the price path in the
							// click handler apply.
							if (item.missions > controller.controllers.mission.GetCompleteMissions())
							{
								states.mission.Create(item);
							}
							else
							{
								// A currency overlay not yet shown is first placed at (0, −100)
								// with full opacity.
								if (!states.currency.states.create)
								{
									states.currency.SetPosition(0, -100);
				            		states.currency.SetFade(1);
								}

								states.currency.Create(item);

								if (states.mission.states.create)
								{
									states.mission.Spawn
									(
										states.mission.Sequence(
											Tweener_Color.Fade(states.mission, 0.6, 0).SetEase(Ease.InElastic, 0f, 0.6f)
										),
										states.mission.Sequence(
											Tweener_Move.MoveBy(states.mission, 0.6, 0, 100).SetEase(Ease.InElastic, 0f, 0.6f),
											Tweener_Misc.Finish(states.mission, ()=>
											{
												states.mission.Destroy();
											})
										)
									);
								}
							}

						break;
						default : break;
					}

				break;
			}

			// Pass four: NORMAL stops the image spins, and SELECTED removes the random overlay.
			switch (item.state)
			{
				case Item.State.NORMAL : 

					elements.random.StopTweens(false);
					elements.ball.StopTweens(false);
					elements.plate.StopTweens(false);

				break;
				case Item.State.SELECTED : 

					states.random.Destroy();

				break;
			}

			// Pass five, for unlocked items: clears every locked-only overlay, then shows the item
			// image. The texture path is built from the index, e.g. "Balls/" + 7.
			switch (item.state)
			{
				case Item.State.NORMAL :
				case Item.State.SELECTED :

					states.video.Destroy();
					states.flag.Destroy();
					states.currency.Destroy();
					states.facebook.Destroy();
					states.instagram.Destroy();
					states.twitter.Destroy();
					states.youtube.Destroy();
					states.update.Destroy();

					switch (item.action)
					{
						case Item.Action.RANDOM :

							elements.random.Create();

							elements.random.SetTexture("Balls/" + item.index);

							// With LoopType.Incremental each 3 s loop adds another −100 degrees on
							// y, so the ball keeps turning instead of snapping back.
							elements.random.Sequence(
								Tweener_Rotate.RotateBy(elements.random, 3, 0, -100, 0),
								Tweener_Misc.Loops(elements.random, LoopType.Incremental)
							);

						break;
						default : 

							switch (item.type)
							{
								case Item.Type.BALL  :

									elements.ball.Create();

									elements.ball.SetTexture("Balls/" + item.index);

								break;
								case Item.Type.PLATE :

									elements.plate.Create();

									elements.plate.SetTexture("Plates/" + item.index);

									elements.plate.SetRotation(-45, -10, 0);
									// The plate takes a colour from the environment at a random
									// point in 0 to 1, so it can differ on each refresh.
									elements.plate.SetColor(controller.environment.GetColor(Telretor.Math.Random(0.0, 1.0)));

								break;
							}

						break;
					}

				break;
			}
			

			// Pass six: a selected ball spins, and a selected plate swings its y rotation between
			// 60 and −60 over 3 s per leg. A locked item has its image removed instead.
			switch (item.state)
			{
				case Item.State.SELECTED :

					switch (item.action)
					{
						case Item.Action.RANDOM :  break;
						default : 

							switch (item.type)
							{
								case Item.Type.BALL :

									elements.ball.Create();

									elements.ball.SetTexture("Balls/" + item.index);

									elements.ball.Sequence(
										Tweener_Rotate.RotateBy(elements.ball, 3, 0, -100, 0),
										Tweener_Misc.Loops(elements.ball, LoopType.Incremental)
									);
								break;
								case Item.Type.PLATE :

									elements.plate.Create();

									elements.plate.SetTexture("Plates/" + item.index);

									elements.plate.SetRotation(-45, -60, 0);
									elements.plate.SetColor(controller.environment.GetColor(Telretor.Math.Random(0.0, 1.0)));

									elements.plate.Sequence(
										Tweener_Rotate.Rotate(elements.plate, 3, -45,  60, 0),
										Tweener_Rotate.Rotate(elements.plate, 3, -45, -60, 0),
										Tweener_Misc.Loops(elements.plate)
									);
								break;
							}

						break;
					}

				break;
				case Item.State.LOCKED :

					elements.ball.Destroy();
					elements.plate.Destroy();

					// The update overlay appears only when item.update is exactly 1.
					if (item.update == 1)
					{	
						states.update.Create();
					}

				break;
			}
		}

		// -----------------------------------------------
		// SetItem
		// -----------------------------------------------

		public virtual void SetItem(Item item)
		{
			// Stores the item and redraws at once, so the element always shows the item it was
			// last given.
			this.item = item;

			OnUpdateData();
		}

		// -----------------------------------------------
		// GetItem
		// -----------------------------------------------

		public virtual Item GetItem()
		{
			return item;
		}

		// -----------------------------------------------
		// ChangeState
		// -----------------------------------------------

		protected virtual void ChangeState(Item.State state)
		{
			// The item changes its own state with the controller. The store screen then refreshes,
			// which redraws the store's elements.
			item.ChangeState(controller, state);

			controller.screens.store.OnUpdateData(false);
		}

		#endregion
	}
}
