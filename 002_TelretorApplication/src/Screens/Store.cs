/*
 * Runs the store screen. Its two sections each hold a grid of pooled item elements with category
 * separators. OnContent builds the grids from the store controller's types. OnUpdateData refreshes
 * every element and separator, and with action set it scrolls each section toward its selected
 * item. CustomShow creates the screen, opens section 1 and animates the header and video button
 * in. OnSection1 and OnSection2 switch which section node exists and recolour the tab buttons.
 * CustomHide flashes a foreground over the screen while it is destroyed, and OnVideo plays an ad
 * that rewards a promotion popup.
 */
namespace Telretor.Application.Screens {
	using System;
	using DG.Tweening;
	using DG.Tweening.Core;
	using DG.Tweening.Plugins.Options;
	using UnityEngine;
	using Telretor.Audio;
	using Telretor.Platform;
	using Telretor.Application.Misc;
	
	public class Store : Screen {
	
		[System.Serializable]
		public struct Texts {
			public Telretor.Entities.Text title;
		}
		[System.Serializable]
		public struct Buttons {
			public Telretor.Entities.Button section1;
			public Telretor.Entities.Button section2;
			public Telretor.Entities.Button close;
			public Telretor.Entities.Button video;
		}

		[Header("Store references")]
		public Buttons buttons;
		public Texts texts;
		[Header("Store references")]
		public Node decoration1;
		public Node decoration2;
		public Node background;
		public Node foreground;
		public Node section1;
		public Node section2;
		public Node sectionContent1;
		public Node sectionContent2;
		[Header("Store references")]
		public Pool separators;
		public Pool elements;

		public Store() : base() {
		}
		protected override void OnCreate() {
			base.OnCreate();
			// Refreshes the elements without scrolling, since no section is open yet when the
			// screen is created.
			OnUpdateData(false);
		}
		protected override void OnDestroyed() {
			base.OnDestroyed();
		}
		public override void OnShow() {
			base.OnShow();
			Storage.SetBool("update.store.1.1", true);
		}
		public override void OnHide() {
			base.OnHide();
		}
		public virtual void OnContent() {
			int typeIndex = 0;
			foreach (Item[][] categories in controller.controllers.store.GetTypes()) {
				// The first type lays out into sectionContent1 from y 4770 and the second into
				// sectionContent2 from 570. A third type would keep 2670 with a null parent.
				double h = 2670;
				int categoryIndex = 1;
				Node sectionContent = null;
				typeIndex++;
				switch (typeIndex) {
				case 1:
					sectionContent = sectionContent1;
					h = 4770;
					break;
				case 2:
					sectionContent = sectionContent2;
					h = 570;
					break;
				}
				foreach (Item[] category in categories) {
					// Separators appear only from the third category on, each taking 200 units.
					// The casts rely on the Category and Type enum values matching these 1-based
					// counters.
					if (categoryIndex > 2) {
						DisplayStoreSeparator separator = (DisplayStoreSeparator)separators.Create();
						separator.SetParent(sectionContent, false);
						separator.SetCategory((Item.Category)(categoryIndex));
						separator.SetType((Item.Type)(typeIndex));
						separator.SetPosition(0, h);
						h -= 200;
					}
					// Four columns sit at x -330, -110, 110 and 330, with 280 units per row. For
					// example, six items starting at 4770 fill rows at 4770 and 4490, leaving h at
					// 4210.
					double x = -330;
					int column = 0;
					foreach (Item item in category) {
						DisplayStoreElement element = (DisplayStoreElement)elements.Create();
						element.SetParent(sectionContent, false);
						element.SetItem(item);
						element.SetPosition(x, h);
						x += 220;
						column++;
						if (column % 4 == 0) {
							column = 0;
							x = -330;
							h -= 280;
						}
					}
					// A last row that is not full also takes its height.
					if (column != 0) {
						// A full last row already dropped h inside the loop, and an empty category
						// changes nothing.
						h -= 280;
					}
					categoryIndex++;
				}
			}
		}
		public override bool CustomShow() {
			Create(true);
			OnSection1();
			background.Create (true);
			background.SetFade(0);
			// OnShow, and the storage flag it sets, wait until the background has finished fading
			// in.
			background.Sequence (background.Fade(0.2 , 1), background.Finish (() => {
				OnShow();
			}));
			decoration1.Create(true);
			decoration1.SetPosition (0, 500);
			decoration1.Sequence (
				decoration1.Move (0.6, 0, 280).SetEase (Ease.OutElastic, 0f, 0.6f)
			);
			decoration2.Create(true);
			decoration2.SetPosition (0, -230);
			decoration2.Sequence (
				decoration2.Move (0.6, 0, 0).SetEase (Ease.OutElastic, 0f, 0.6f)
			);
			texts.title.Create (true);
			texts.title.SetPosition (0, 90);
			texts.title.Sequence (
				texts.title.MoveBy (0.6, 0, -245).SetEase (Ease.OutElastic, 0f, 0.6f)
			);
			buttons.close.Create (true);
			// Header pieces drop 245 units, so title and close settle at y -155. Close only
			// becomes tappable once its move ends.
			buttons.close.SetPosition (110, 90);
			buttons.close.Sequence (
				buttons.close.MoveBy (0.6, 0, -245).SetEase (Ease.OutElastic, 0f, 0.6f),
				buttons.close.Finish (() => {
					buttons.close.SetInteractions(true);
				})
			);
			buttons.video.Create (true);
			buttons.video.SetFade(0);
			buttons.video.SetScale(1.2);
			buttons.video.SetRotation(0);
			// Starts at -330 and, after a 0.6 second delay, moves to -430 while fading in.
			buttons.video.SetPosition(0, -330);
			buttons.video.SetInteractions(true);
			buttons.video.Spawn (
				buttons.video.Sequence(
					buttons.video.Delay (0.6),
					buttons.video.MoveBy (0.6, 0, -100).SetEase (Ease.OutElastic, 0f, 0.6f)
				),
				buttons.video.Sequence(
					buttons.video.Delay (0.6),
					buttons.video.Fade (0.6, 1).SetEase (Ease.OutElastic, 0f, 0.6f)
				)
			);
			texts.title.SetText("商店");
			buttons.section1.GetComponentInChildren<Telretor.Entities.Text>().SetText("球球");
			buttons.section2.GetComponentInChildren<Telretor.Entities.Text>().SetText("块块");
			return true;
		}
		public override bool CustomHide() {
			foreground.Create (true);
			foreground.SetFade(0);
			// The steps run in turn: cover over 0.1 seconds, destroy the screen underneath, then
			// uncover over 0.2 seconds and remove the foreground itself.
			foreground.Sequence (
				foreground.Fade(0.1 , 1),
				foreground.Finish (() => {
					OnHide();
					Destroy(true);
				}),
				foreground.Fade(0.2 , 0),
				foreground.Finish (() => {
					foreground.Destroy(true);
				})
			);
			return true;
		}
		public virtual void OnUpdateData(bool action = false) {
			foreach (DisplayStoreElement element in elements.GetElements()) {
				element.OnUpdateData();
				// With action set, every selected element scrolls its section; a later one stops
				// and replaces an earlier scroll of the same section.
				if (action) {
					if (element.GetItem().state == Item.State.SELECTED) {
						switch (element.GetItem().type) {
						case Item.Type.BALL:
							sectionContent1.StopTweens(false);
							sectionContent1.Sequence (
								sectionContent1.Move (0.6, 0, Math.Max(0, -element.GetPositionY() + 4550)).SetEase (Ease.OutSine, 0f, 0.6f)
							);
							break;
						case Item.Type.PLATE:
							sectionContent2.StopTweens(false);
							sectionContent2.Sequence (
								sectionContent2.Move (0.6, 0, Math.Max(0, -element.GetPositionY() + 290)).SetEase (Ease.OutSine, 0f, 0.6f)
							);
							break;
						default:
							break;
						}
					}
				}
			}
			foreach (Node separator in separators.GetElements()) {
				((DisplayStoreSeparator)separator).OnUpdateData();
			}
		}
		public virtual void OnSection1() {
			// The open tab is locked and coloured pink, and the other is grey and tappable.
			buttons.section1.SetInteractions(false);
			buttons.section2.SetInteractions(true);
			buttons.section1.SetColor (227 / 255.0, 81 / 255.0, 145 / 255.0);
			buttons.section2.SetColor (124 / 255.0, 124 / 255.0, 124 / 255.0);
			section1.Create (true);
			// Only one section node exists at a time, so the elements refreshed next belong to the
			// open section.
			section2.Destroy (true);
			OnUpdateData(true);
			foreach (Transform child in section1.transform) {
				Debug.Log ("[*&^%$#@!`] Store->Section1's child: " + child.name);
				foreach (Transform grandchild in child.transform) {
					Debug.Log ("[*&^%$#@!`] Store->Section1->" + child.name + "'s child: " + grandchild.name);
					// Each grandchild must have at least four children, since GetChild throws on
					// an index past the end.
					grandchild.transform.GetChild (0).gameObject.SetActive (false);
					grandchild.transform.GetChild (1).gameObject.SetActive (false);
					grandchild.transform.GetChild (2).gameObject.SetActive (false);
					grandchild.transform.GetChild (3).gameObject.SetActive (false);
				}
			}
		}
		public virtual void OnSection2() {
			buttons.section1.SetInteractions(true);
			buttons.section2.SetInteractions(false);
			buttons.section1.SetColor (124 / 255.0, 124 / 255.0, 124 / 255.0);
			buttons.section2.SetColor (227 / 255.0, 81 / 255.0, 145 / 255.0);
			section1.Destroy (true);
			section2.Create (true);
			OnUpdateData(true);
		}
		public virtual void OnClose() {
			Hide(() => {
				// Returns the controller to NONE only after the hide has finished.
				controller.ChangeState(Controller.State.NONE);
			});
		}
		public virtual void OnVideo() {
			Ad.Show(Ad.Type.VIDEO,
				(bool state) => {
					if (state) {
						// A successful ad opens the promotion popup with 50. A failed one shakes
						// the video button back to its start over 0.4 seconds.
						controller.popups.currency.promotion.Show(50);
					} else {
						buttons.video.Sequence (
							buttons.video.MoveBy (0.1, 10, 0).SetEase (Ease.InSine),
							buttons.video.MoveBy (0.1, -20, 0).SetEase (Ease.InSine),
							buttons.video.MoveBy (0.1, 20, 0).SetEase (Ease.InSine),
							buttons.video.MoveBy (0.1, -10, 0).SetEase (Ease.InSine)
						);
					}
				},
				(bool state) => {
					if (state) {
						controller.popups.process.Show();
					} else {
						controller.popups.process.Hide();
					}
				}
			);
		}
	}
}
