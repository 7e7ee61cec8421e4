/*
 * Runs the prize wheel. On creation it resets rotations, shows all slots and starts an endless
 * once-per-second particle spawner. OnAction spins the background to a random slot, flashes that
 * slot and reports its type and parameter to the caller. The background spin sequence is named
 * "animation", which lets other code poll whether a spin is running. After each spin the wheel
 * returns to zero rotation and every slot refreshes its states.
 */
namespace Telretor.Application.Misc {
	using Telretor.Application.Entities;
	using Telretor.Entities;
	using Telretor.Audio;
	using UnityEngine;
	using UnityEngine.UI;
	using DG.Tweening;
	using System;
	using Math = Telretor.Math;
	using System.Collections.Generic;

	public class DisplayWheel : Telretor.Application.Entities.Entity {
		[Header("Audio sources references")]
		public AudioSources audioSources;

		[Header("WheelDisplay references")]
		public Node background;
		public Node decoration1;
		public Node decoration2;

		[Header("WheelDisplay references")]
		public List<DisplayWheelElement> elements;

		[Serializable]
		public struct AudioSources {
			public AudioSource action;
			public AudioSource complete;
		}

		public enum Type {
			NONE, CURRENCY, BALL, PLATE
		}

		protected override void OnCreate () {
			base.OnCreate ();

			decoration1.StopTweens(false);
			decoration1.SetRotation(0);
			background.SetRotation(0);

			foreach(DisplayWheelElement element in elements) {
				element.Create(true);
			}

			// Each loop waits one second, then places a particle at a random angle and a random
			// distance up to 400 from the wheel's origin. The particle spins endlessly while it
			// grows to a random scale, pauses and shrinks back to zero. It then destroys itself,
			// which also ends its spin.
			Sequence(
				this.Delay(1),
				this.Finish(() => {
					WheelParticle particle = (WheelParticle)controller.elements.wheelParticle.Create();

					float angle = Math.Random(0f, 360f);

					float length = Math.Random(0f, 400f);

					double x = Math.Cos(angle) * length;
					double y = Math.Sin(angle) * length;

					particle.SetParent(this, false);
					particle.SetSprite();
					particle.SetFade(1);
					particle.SetScale(0);
					particle.SetPosition(x, y);
					particle.SetRotation(Math.Random(0f, 360f));
					particle.Spawn(
						particle.Sequence(
							particle.RotateBy(Math.Random(0.2f, 0.3f), 100f),
							particle.Loops(LoopType.Incremental)
						),
						particle.Sequence(
							particle.Scale(Math.Random(0.1f, 0.5f), Math.Random(0.5f, 1.5f)).SetEase(Ease.InOutSine),
							particle.Delay(Math.Random(0.1f, 0.2f)),
							particle.Scale(Math.Random(0.1f, 0.5f), 0).SetEase(Ease.InOutSine),
							particle.Finish(() => {
								particle.Destroy(true);
							})
						)
					);
				}),
				this.Loops()
			);
			// Searches every GameObject in the scene, including inactive children. UI texts whose
			// whole content is exactly "BALL" or "BLOCK" are replaced; partial matches are left
			// alone.
			GameObject[] allObjects = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
			foreach(GameObject sceneObject in allObjects)
			{

				Debug.Log("DisplayWheelElement name ------------" + sceneObject.name);
				UnityEngine.UI.Text[] textArr = sceneObject.GetComponentsInChildren<UnityEngine.UI.Text>(true);
				for(int i = 0; i < textArr.Length; ++i)
				{
					if(textArr[i].text == "BALL")
					{
						textArr[i].text = "球";
					}
					else if(textArr[i].text == "BLOCK")
					{
						textArr[i].text = "块";
					}
				}
			}
		}

		protected override void OnDestroyed () {
			base.OnDestroyed ();

			// Clears the particle pool so particles spawned by the loop do not outlive the wheel.
			controller.elements.wheelParticle.Clear();

			foreach(DisplayWheelElement element in elements) {
				element.Destroy(true);
			}
		}

		public virtual void OnAction (Action<Type, int> action) {
			// The stop angle is ten full turns plus 45 degrees per slot, plus up to 10 degrees of
			// jitter, negated. Index 3 gives -(3600 + 135) = -3735, plus or minus 10.
			int index = Math.Random(0, 7);
			float angle = -(3600 + index * 45) + Math.Random(-10f, 10f);

			decoration1.Sequence(
				decoration1.RotateBy(0.05, -20),
				decoration1.RotateBy(0.05, 20),
				decoration1.Loops(39),
				decoration1.Name("animation")
			);
			
			// Slows the decoration wobble from double speed to 0.4 over the same 4 seconds as the
			// spin, so the wobble eases out together with the wheel.
			DOTween.To(value => {
				decoration1.GetTween("animation").timeScale = value;
			}, 2f, 0.4f, 4f).SetEase(Ease.OutSine, 0f, 6f);

			// When the spin ends, the chosen slot flashes white three times before the callback is
			// invoked. One second after the spin the wheel snaps back to zero and every slot
			// re-checks its states, which can turn a ball or plate slot into currency.
			background.Sequence(
				background.RotateBy(4, angle).SetEase(Ease.OutSine, 0f, 6f),
				background.Finish(() => {
					DisplayWheelElement element = elements[index];

					element.Sequence(
						element.Color(0.1, 1, 1, 1, 1),
						element.Color(0.1, element.GetColor()),
						element.Color(0.1, 1, 1, 1, 1),
						element.Color(0.1, element.GetColor()),
						element.Color(0.1, 1, 1, 1, 1),
						element.Color(0.1, element.GetColor()),
						element.Finish(() => {
							action(element.type, element.parameter);
						})
					);

					Sound.Play(audioSources.complete, -1, -1f);
				}),
				background.Delay(1),
				background.Finish(() => {
					background.SetRotation(0);

					foreach(DisplayWheelElement element in elements) {
						element.UpdateStates();
					}
				}),
				background.Name("animation")
			);

			Sound.Play(audioSources.action, -1, -1f);
		}
	}
}
