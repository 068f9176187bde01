/*
 * Replaces a RawImage's texture with a blurred, tinted copy rendered into a pooled temporary
 * render texture, either on Awake or when Blur is called. Dispose, which also runs on destroy,
 * clears and hides the image and returns that texture to the pool.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

[RequireComponent(typeof(RawImage))]
public class BlurredRawImage : MonoBehaviour, IDisposable
{
	private RawImage  image;
	private RenderTexture rt;

	public BlurCameraSnapshotSettings blurSettings;

	public bool BlurOnAwake = false;

	public void Awake()
	{
		image = GetComponent<RawImage>();
		if (BlurOnAwake)
		{
			Blur();
		}
	}

	 public void Blur()
	 {
		if (image.texture == null)
		{
			Debug.LogWarning("no texture set in rawImage component");
			return;
		}
		
		// Each Downsample step halves a side, so a 1024 wide texture with Downsample 2 gives 256.
		var width = image.texture.width >> blurSettings.Downsample;
		var height = image.texture.height >> blurSettings.Downsample;

		rt = RenderTexture.GetTemporary(width, height);

		rt.autoGenerateMips = false;
		
		BlurHelper.ApplyBlur(image.texture, rt, blurSettings.BlurIterations, blurSettings.BlurSize,
			0);

		image.color = blurSettings.TintColor;
		image.texture = rt;
		image.enabled = true;
	}

	public void OnDestroy()
	{
		Dispose();
	}

	public void Dispose()
	{
		if (image != null)
		{
			image.texture = null;
			image.enabled = false;
		}
		
		if (rt != null)
		{
			rt.DiscardContents();
			rt.Release();
			RenderTexture.ReleaseTemporary(rt);
			rt = null;
		}
	}
}
