using UnityEngine;

namespace Alsanor.Adv5.Core
{
	/// <summary>
	/// Stateless blur pipeline over one shared lazily created material; every temporary render
	/// texture it takes is returned before it exits.
	/// </summary>
	public static class BlurHelper
	{
		private static Material blurMaterial;

		private static Material BlurMaterial
		{
			get
			{
				if (blurMaterial == null)
				{
					// HideAndDontSave keeps the material out of the scene and out of saves, so it
					// survives scene loads and is never unloaded with them.
					var material = new Material(Shader.Find("Hidden/FastBlur"));
					material.hideFlags = HideFlags.HideAndDontSave;
					blurMaterial = material;
				}

				return blurMaterial;
			}
		}

		public static void ApplyBlur(Texture source, RenderTexture targetTexture, int BlurIterations = 2,
			float BlurSize = 1.0f, int DownSample = 0, Material overlayMaterial = null)
		{
			// Scales blur spread by 1 / 2^DownSample, for example DownSample 2 gives 0.25, so a
			// blur of size 1 becomes a 0.25 offset.
			var downscaleMultiplier = 1.0f / (1.0f * (1 << DownSample));
			BlurMaterial.SetVector("_Parameter",
				new Vector4(BlurSize * downscaleMultiplier, -BlurSize * downscaleMultiplier, 0.0f, 0.0f));

			var sourceWidth = source.width >> DownSample;
			var sourceHeight = source.height >> DownSample;

			// downsample
			var buffer =
				RenderTexture.GetTemporary(sourceWidth, sourceHeight, 0, targetTexture.format); // mmmm pooling.
			buffer.filterMode = FilterMode.Bilinear;
			buffer.wrapMode = TextureWrapMode.Clamp;
			// Pass 0 of the blur shader fills the first buffer; the buffers are the source size
			// divided by 2^DownSample, so this pass reduces resolution.
			Graphics.Blit(source, buffer, BlurMaterial, 0); // downsample to buffer using fasblur downsample pass

			// blur
			for (var i = 0; i < BlurIterations; i++)
			{
				// Each iteration widens the sample offset by one more unit, so with BlurSize 1 and
				// no downsample the offsets run 1, 2, 3 and the result grows blurrier.
				var iteration = i * 1.0f;
				BlurMaterial.SetVector("_Parameter",
					new Vector4(BlurSize * downscaleMultiplier + iteration, -BlurSize * downscaleMultiplier - iteration,
						0.0f, 0.0f));

				var buffer2 = RenderTexture.GetTemporary(sourceWidth, sourceHeight, 0, targetTexture.format);
				buffer2.filterMode = FilterMode.Bilinear;
				Graphics.Blit(buffer, buffer2, BlurMaterial,
					1); // blur to buffer2 using fastblur vertical pass (blur in the 0 degrees direction)
				// The input buffer is returned only after the blit has read it; releasing it
				// earlier could hand the same texture back as the target.
				RenderTexture.ReleaseTemporary(buffer); // return the now trashed one

				buffer = buffer2; // store the latest one as buffer, so it can be dumped into targetTexture on screen

				buffer2 = RenderTexture.GetTemporary(sourceWidth, sourceHeight, 0, targetTexture.format);
				buffer2.filterMode = FilterMode.Bilinear;
				Graphics.Blit(buffer, buffer2, BlurMaterial,
					2); // blur to buffer2 using faastblur horizontal pass (blur in the 90 degrees direction)
				RenderTexture.ReleaseTemporary(buffer); // return old buffer so we can use another one

				buffer = buffer2; // get back to the newly blurred buffer and try again
			}

			// apply overlays & color modifications
			if (overlayMaterial != null)
			{
				var buffer2 = RenderTexture.GetTemporary(sourceWidth, sourceHeight, 0, targetTexture.format);
				Graphics.Blit(buffer, buffer2, overlayMaterial);
				RenderTexture.ReleaseTemporary(buffer);
				buffer = buffer2;
			}

			// final output
			targetTexture.DiscardContents(); // try to claim as little memory as possible
			Graphics.Blit(buffer, targetTexture);
			buffer.DiscardContents();
			RenderTexture.ReleaseTemporary(buffer);
		}
	}
}
