/*
 * Three camera image effects run in both edit and play mode. Each one builds its material from a
 * named shader in Awake and frees it in OnDestroy. In OnRenderImage, each copies the frame
 * straight through when its strength is zero, and otherwise blits it through that material. Bloom
 * pulls bright areas into a quarter-size texture, blurs them with horizontal and vertical passes
 * that ping-pong between two textures, then composites the result over the source. Blur and
 * Grayscale pass their settings as shader floats in one blit, and Grayscale can also tween its
 * strength with DOTween.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace Telretor
{
	namespace Post
	{
		[ExecuteInEditMode]
		public class Bloom : MonoBehaviour
		{
			#region Protected variables

			[UnityEngine.Header("Post processing settings")]
			[Range(0f, 50f)]
			public float intensity;
			[Range(0f, 50f)]
			public float threshhold;
			[Range(0f, 50f)]
			public float blur;
			public bool extraBlur;

			protected Material material;

			protected RenderTexture renderTexture1;
			protected RenderTexture renderTexture2;

			#endregion

			#region Unity events

			protected void Awake()
			{
				// Both buffers are a quarter of the screen on each side, taken once at Awake; for
				// example, 1920x1080 gives 480x270, and they are not resized later.
				renderTexture1 = new RenderTexture(Screen.width / 4, Screen.height / 4, 0);
				renderTexture2 = new RenderTexture(Screen.width / 4, Screen.height / 4, 0);

				// DontSave keeps the textures out of the scene and out of automatic unloading, so
				// they stay alive until OnDestroy releases them.
				renderTexture1.hideFlags = HideFlags.DontSave;
				renderTexture2.hideFlags = HideFlags.DontSave;

				material = new Material(Shader.Find("Telretor/PostProcessing/Bloom"));
			}

			protected void OnDestroy()
			{
				// DestroyImmediate also works in edit mode, where ExecuteInEditMode runs this
				// component and deferred Destroy cannot be used.
				DestroyImmediate(renderTexture1);
				DestroyImmediate(renderTexture2);
				DestroyImmediate(material);
			}

			protected void OnRenderImage(RenderTexture source, RenderTexture destination)
			{
				// A zero intensity skips every pass and the material, copying the frame unchanged.
				if (intensity == 0)
				{
					Graphics.Blit(source, destination);
					return;
				}
                
				// The last component is intensity/(1 - threshold), with 1 - threshold kept at 0.01 or
				// more, so a threshold of 1 or above neither divides by zero nor turns it negative.
				material.SetVector("_Parameter", new Vector4(0, 0, threshhold, intensity / Mathf.Max(1.0f - threshhold, 0.01f)));

				// One texel of the full-size source in UV units; for example, a width of 1920
				// gives about 0.00052.
				float texelSizeX = 1.0f / (source.width * 1.0f);
                float texelSizeY = 1.0f / (source.height * 1.0f);
				
				// Pass 1 samples four diagonal taps 1.5 source texels away and writes the bright
				// part into the quarter-size renderTexture2.
				material.SetVector("_OffsetsA", new Vector4(1.5f * texelSizeX, 1.5f * texelSizeY, -1.5f * texelSizeX, 1.5f * texelSizeY));
				material.SetVector("_OffsetsB", new Vector4(-1.5f * texelSizeX, -1.5f * texelSizeY, 1.5f * texelSizeX, -1.5f * texelSizeY));

				Graphics.Blit(source, renderTexture2, material, 1);

				// The step is multiplied by 4 because one quarter-size texel spans four source
				// texels, and then by blur, so blur 0 collapses every tap onto the centre; for
				// example, blur 2 gives a step of 8 source texels.
				texelSizeX *= 4.0f * blur;
				texelSizeY *= 4.0f * blur;

				// The horizontal pass uses taps at plus and minus 1.5 and 0.5 steps along x,
				// reading renderTexture2 and writing renderTexture1.
				material.SetVector("_OffsetsA", new Vector4(1.5f * texelSizeX, 0.0f, -1.5f * texelSizeX, 0.0f));
				material.SetVector("_OffsetsB", new Vector4(0.5f * texelSizeX, 0.0f, -0.5f * texelSizeX, 0.0f));
				Graphics.Blit(renderTexture2, renderTexture1, material, 2);

				material.SetVector("_OffsetsA", new Vector4(0.0f, 1.5f * texelSizeY, 0.0f, -1.5f * texelSizeY));
				material.SetVector("_OffsetsB", new Vector4(0.0f, 0.5f * texelSizeY, 0.0f, -0.5f * texelSizeY));

				// The vertical pass writes back into renderTexture2, so the blurred result always
				// ends in the texture that is bound as _Bloom.
				Graphics.Blit(renderTexture1, renderTexture2, material, 2);

				// The extra pair keeps the same ping-pong order, so the final result still lands
				// in renderTexture2.
				if (extraBlur)
				{
					material.SetVector("_OffsetsA", new Vector4(1.5f * texelSizeX, 0.0f, -1.5f * texelSizeX, 0.0f));
					material.SetVector("_OffsetsB", new Vector4(0.5f * texelSizeX, 0.0f, -0.5f * texelSizeX, 0.0f));
					Graphics.Blit(renderTexture2, renderTexture1, material, 2);

					material.SetVector("_OffsetsA", new Vector4(0.0f, 1.5f * texelSizeY, 0.0f, -1.5f * texelSizeY));
					material.SetVector("_OffsetsB", new Vector4(0.0f, 0.5f * texelSizeY, 0.0f, -0.5f * texelSizeY));

					Graphics.Blit(renderTexture1, renderTexture2, material, 2);
				}

				material.SetTexture("_Bloom", renderTexture2);
				// Pass 0 combines the untouched source with the blurred _Bloom texture into the
				// destination.
				Graphics.Blit(source, destination, material, 0);
			}

			#endregion
		}

		[ExecuteInEditMode]
		public class Blur : MonoBehaviour
		{
			#region Public variables

			[UnityEngine.Header("Post processing settings")]
			[Range(0f, 1f)]
			public float horizontalStep;

			[Range(0f, 1f)]
			public float verticalStep;

			[Range(0f, 1f)]
			public float radius;

			protected Material material;

			#endregion

			#region Unity events

			protected void Awake()
			{
				material = new Material(Shader.Find("Telretor/PostProcessing/Blur"));
			}

			protected void OnDestroy()
			{
				DestroyImmediate(material);
			}

			protected void OnRenderImage(RenderTexture source, RenderTexture destination)
			{
				if (radius == 0)
				{
					Graphics.Blit(source, destination);
					return;
				}

				// The property names are plain strings that must match the shader's properties.
				material.SetFloat("horizontalStep", horizontalStep);
				material.SetFloat("verticalStep", verticalStep);
				material.SetFloat("radius", radius);

				Graphics.Blit(source, destination, material);
			}

			#endregion
		}

		[ExecuteInEditMode]
		public class Grayscale : MonoBehaviour
		{
			#region Public variables

			[UnityEngine.Header("Post processing settings")]
			[Range(0f, 1f)]
			public float intensity;

			protected Material material;

			#endregion

			#region Unity events

			protected void Awake()
			{
				material = new Material(Shader.Find("Telretor/PostProcessing/Grayscale"));
			}

			protected void OnDestroy()
			{
				DestroyImmediate(material);
			}

			protected void OnRenderImage(RenderTexture source, RenderTexture destination)
			{
				if (intensity == 0)
				{
					Graphics.Blit(source, destination);
					return;
				}

				material.SetFloat("intensity", intensity);
				Graphics.Blit(source, destination, material);
			}

			#endregion

			#region Public animation functions

			public void Animate(double time, double intensity)
			{
				// Tweens the field from its current value to the target over time seconds, with
				// both narrowed to float; because OnRenderImage reads intensity every frame,
				// reaching 0 returns to the plain copy.
				DOTween.To(v => this.intensity = v, this.intensity, (float) intensity, (float) time);
			}

			#endregion
		}
	}
}
