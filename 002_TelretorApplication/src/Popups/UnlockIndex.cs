/*
 * A popup that announces a newly unlocked store item, either a ball or a plate. Show(index, type,
 * action) records the item, marks it SELECTED in the store, keeps action as the hide callback and
 * shows the popup with a sound. CustomShow reads the stored type and index to choose and texture
 * the element and title to animate. It also animates the background, decoration and close button,
 * then writes the label texts through patchUI. OnClose hides the popup with the stored action.
 * CustomHide animates every node out and calls OnHide and Destroy after 0.5 s.
 */
using UnityEngine;

using Telretor;
using Telretor.Entities;

using DG.Tweening;

using Telretor.Application.Misc;

namespace Telretor.Application.Popups
{
	public class UnlockIndex : Popup
	{
		[System.Serializable]
		public struct Buttons
		{
			public Button close;
		}
		
		[System.Serializable]
		public struct Texts
		{
			public Text title1;
			public Text title2;
		}
		
		[System.Serializable]
		public struct Audio
		{
			public AudioSource action;
		}
		
		[Header("UnlockIndex references")]
		public Buttons buttons;
		public Texts texts;
		
		[Header("UnlockIndex references")]
		public Node background;
		public Node decoration;
		public Node element1;
		public Node element2;
		
		[Header("UnlockIndex audio references")]
		public Audio audio;
		
		/// <summary>
		/// Set by Show and read by CustomShow to choose the element and the texture path.
		/// </summary>
		protected Item.Type type;
		protected int index;
		
		public UnlockIndex(){}
		
		public override void OnShow()
		{
			base.OnShow();
		}
		
		/// <summary>
		/// Destroys the close button. When the controller is in FINISH, the finish screen refreshes
		/// its data so it shows the new selection.
		/// </summary>
		public override void OnHide()
		{
			base.OnHide();

			buttons.close.Destroy(true);
			
			if(controller.state == Controller.State.FINISH)
			{
				controller.screens.finish.OnUpdateData();
			}
		}
		
		/// <summary>
		/// index and type must be assigned before Show(null), because CustomShow reads them.
		/// </summary>
		public virtual void Show(int index, Item.Type type, System.Action action)
		{
			hideAction = action;
			
			this.index = index;
			this.type = type;
			
			// Marks the unlocked store item as SELECTED before the popup appears. The false
			// argument is passed as it stands.
			controller.controllers.store.GetItemByIndex(type, index).ChangeState(controller, Item.State.SELECTED, false);
			
			Show(null);
			Telretor.Audio.Sound.Play(audio.action);
		}
		
		/// <summary>
		/// Creates and runs OnShow itself, then returns true.
		/// </summary>
		public override bool CustomShow()
		{
			Create(true);
			OnShow();
			
			// Only the node that matches the type is created and animated. A type other than BALL
			// or PLATE shows no element and no title.
			switch(type)
			{
				case Item.Type.BALL:
					element1.Create(true);
					// The texture path is built from the index: BALL with index 3 loads "Balls/3".
					Node_Misc.SetTexture(element1, "Balls/" + index);
					Node_Color.SetFade(element1, 0);
					Node_Scale.SetScale(element1, 0);
					element1.Spawn(
									element1.Sequence(Tweener_Delay.Delay(element1, 0.2), Tweener_Scale.Scale(element1, 0.6, 300).SetEase(Ease.OutElastic, 0, 0.6f)),
									element1.Sequence(Tweener_Delay.Delay(element1, 0.2), Tweener_Color.Fade(element1, 0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f))
					);
					
					texts.title1.Create(true);
					Node_Color.SetFade(texts.title1, 0);
					// The title starts at (0, -300) and, after a 0.6 s move by (0, -200), ends at
					// (0, -500) if the move is relative.
					Node_Position.SetPosition(texts.title1, 0, -300);
					texts.title1.Spawn(
										texts.title1.Sequence(Tweener_Move.MoveBy(texts.title1, 0.6, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f)),
										texts.title1.Sequence(Tweener_Color.Fade(texts.title1, 0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f))
					);
					break;
				case Item.Type.PLATE:
					element2.Create(true);
					Node_Misc.SetTexture(element2, "Plates/" + index);
					Node_Color.SetFade(element2, 0);
					Node_Scale.SetScale(element2, 0);
					Node_Rotation.SetRotation(element2, -45, -60, 0);
					Node_Color.SetColor(element2, controller.environment.GetColor(Math.Random(0, 1)));
					// After a 0.2 s delay the plate grows to scale 300 and fades in. Meanwhile it
					// swings between yaw 60 and -60 at pitch -45, 3 s each way, in a restarting
					// loop.
					element2.Spawn(
									element2.Sequence(Tweener_Delay.Delay(element2, 0.2), Tweener_Scale.Scale(element2, 0.6, 300).SetEase(Ease.OutElastic, 0, 0.6f)),
									element2.Sequence(Tweener_Delay.Delay(element2, 0.2), Tweener_Color.Fade(element2, 0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)),
									element2.Sequence(element2.Sequence(Tweener_Rotate.Rotate(element2, 3.0, -45, 60, 0), Tweener_Rotate.Rotate(element2, 3.0, -45, -60, 0), Tweener_Misc.Loops(element2, LoopType.Restart)))
					);
					
					texts.title2.Create(true);
					Node_Color.SetFade(texts.title2, 0);
					Node_Position.SetPosition(texts.title2, 0, -300);
					texts.title2.Spawn(
										texts.title2.Sequence(Tweener_Move.MoveBy(texts.title2, 0.6, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f)),
										texts.title2.Sequence(Tweener_Color.Fade(texts.title2, 0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f))
					);
					break;
			}
			
			background.Create(true);
			Node_Color.SetColor(background, 1, 1, 1, 1);
			// The background starts opaque white. After 0.05 s it turns dark grey (0.12) over 0.3
			// s.
			background.Sequence(Tweener_Delay.Delay(background, 0.05), Tweener_Color.Color(background, 0.3, 0.12, 0.12, 0.12, 1.0));
			
			decoration.Create(true);
			Node_Color.SetFade(decoration, 0);
			Node_Scale.SetScale(decoration, 0);
			Node_Rotation.SetRotation(decoration, 0);
			// The decoration fades only to 0.4 alpha and keeps turning by 10 per second in an
			// incremental loop.
			decoration.Spawn(
								decoration.Sequence(Tweener_Delay.Delay(decoration, 0.3), Tweener_Color.Fade(decoration, 0.6, 0.4).SetEase(Ease.OutElastic, 0, 0.6f)),
								decoration.Sequence(Tweener_Delay.Delay(decoration, 0.3), Tweener_Scale.Scale(decoration, 0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)),
								decoration.Sequence(Tweener_Rotate.RotateBy(decoration, 1.0, 0, 0, 10), Tweener_Misc.Loops(decoration, LoopType.Incremental))
							);
			
			// The close button starts at (0, 300) and fades in while moving by (0, 200) after a 1
			// s delay, so it appears last.
			buttons.close.Create(true);
			Node_Color.SetFade(buttons.close, 0);
			Node_Scale.SetScale(buttons.close, 1);
			Node_Position.SetPosition(buttons.close, 0, 300);
			buttons.close.SetInteractions(true);
			buttons.close.Spawn(
									buttons.close.Sequence(Tweener_Delay.Delay(buttons.close, 1.0), Tweener_Color.Fade(buttons.close, 0.6, 1).SetEase(Ease.OutElastic, 0.0f, 0.6f)),
									buttons.close.Sequence(Tweener_Delay.Delay(buttons.close, 1.0), Tweener_Move.MoveBy(buttons.close, 0.6, 0, 200).SetEase(Ease.OutElastic, 0.0f, 0.6f))
								);

			// Must run after the title and button nodes are created, because it looks up their
			// Text children.
			patchUI();

			return true;
		}
		
		/// <summary>
		/// Both titles and both elements are animated out, whichever type was shown.
		/// </summary>
		public override bool CustomHide()
		{
			background.Sequence(Tweener_Delay.Delay(background, 0.3), Tweener_Color.Fade(background, 0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
			
			// Stopping the tweens ends looping rotations such as the decoration's, so they do not
			// keep running under the exit tweens.
			decoration.StopTweens();
			decoration.Sequence(Tweener_Color.Fade(decoration, 0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
			
			texts.title1.StopTweens();
			texts.title1.Spawn(
								texts.title1.Sequence(Tweener_Move.MoveBy(texts.title1, 0.2, 0, 100).SetEase(Ease.InElastic, 0, 0.6f)),
								texts.title1.Sequence(Tweener_Color.Fade(texts.title1, 0.2, 0).SetEase(Ease.InElastic, 0, 0.6f))
							  );
			
			texts.title2.StopTweens();
			texts.title2.Spawn(
								texts.title2.Sequence(Tweener_Move.MoveBy(texts.title2, 0.2, 0, 100).SetEase(Ease.InElastic, 0, 0.6f)),
								texts.title2.Sequence(Tweener_Color.Fade(texts.title2, 0.2, 0).SetEase(Ease.InElastic, 0, 0.6f))
							);
							
			element1.StopTweens();
			element1.Spawn(
							element1.Sequence(Tweener_Delay.Delay(element1, 0.2), Tweener_Color.Fade(element1, 0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)),
							element1.Sequence(Tweener_Delay.Delay(element1, 0.2), Tweener_Scale.Scale(element1, 0.2, 0).SetEase(Ease.InElastic, 0, 0.6f))
						  );
			
			element2.StopTweens();
			element2.Spawn(
							element2.Sequence(Tweener_Delay.Delay(element2, 0.2), Tweener_Color.Fade(element2, 0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)),
							element2.Sequence(Tweener_Delay.Delay(element2, 0.2), Tweener_Scale.Scale(element2, 0.2, 0).SetEase(Ease.InElastic, 0, 0.6f))
						  );

			// Interactions are turned off before the exit animation, so the button cannot trigger
			// OnClose a second time.
			buttons.close.SetInteractions(false);
			buttons.close.StopTweens();
			buttons.close.Spawn(
									buttons.close.Sequence(Tweener_Delay.Delay(buttons.close, 0), Tweener_Move.MoveBy(buttons.close, 0.2, 0, -100).SetEase(Ease.InElastic, 0.0f, 0.6f)),
									buttons.close.Sequence(Tweener_Delay.Delay(buttons.close, 0), Tweener_Color.Fade(buttons.close, 0.2, 0).SetEase(Ease.InElastic, 0.0f, 0.6f))
								);

			// The 0.5 s wait matches the longest exit tween: the background's 0.3 s delay plus its
			// 0.2 s fade.
			Sequence(
						Tweener_Delay.Delay(this, 0.5),
						Tweener_Misc.Finish(this, () =>
						{
							OnHide();
							Destroy(true);
						})
					);
			
			return true;
		}

		/// <summary>
		/// Hides with the action saved in Show, so the caller's callback runs once the popup
		/// closes.
		/// </summary>
		public virtual void OnClose()
     	{
     		Hide(hideAction);
     	}

		/// <summary>
		/// Replaces the label text of both titles and the close button with fixed literal strings.
		/// </summary>
		public void patchUI()
		{
			texts.title1.GetComponentInChildren<Telretor.Entities.Text>(true).SetText("新的球球！");
			texts.title2.GetComponentInChildren<Telretor.Entities.Text>(true).SetText("新的块块！");
			buttons.close.GetComponentInChildren<Telretor.Entities.Text>().SetText("好的！");
		}
	}
}
