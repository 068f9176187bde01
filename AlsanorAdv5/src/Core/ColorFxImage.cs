using UnityEngine;

namespace Alsanor.Adv5.Core
{

	/// <summary>
	/// Image that renders through its own ColorFx material, with desaturation, fill and overlay
	/// each set by a color or a 0 to 1 intensity.
	/// </summary>
	[AddComponentMenu("UI/ColorFx Image", 11)]
	[ExecuteInEditMode]
	public class ColorFxImage : UnityEngine.UI.Image
	{
		// Color Fx
		public float desaturation;
		public Color fillColor = Color.white;
		public float fillIntensity;
		public Color overlayColor = Color.white;
		public float overlayIntensity;
		private float _desaturation;
		private Color _fillColor;
		private float _fillIntensity;
		private Color _overlayColor;
		private float _overlayIntensity;

		private void Awake()
		{
			// A fresh material per instance keeps one image's settings from changing every other
			// image drawn with the same shader.
			material = new Material(Shader.Find("JJ/Sprites/ColorFx"));
		}

		/// <summary>
		/// Sets the desaturation.
		/// </summary>
		/// <param name="value">Value.</param>
		public void SetDesaturation(float value)
		{
			// Skips the update only when the public field, the cached copy and the new value all
			// agree; either the field or the argument changing forces a material write.
			if (desaturation == _desaturation && !(_desaturation != value)) return;
			// Intensities are clamped to 0 to 1, so 1.5 is stored as 1 and written back to the
			// inspector field.
			_desaturation = desaturation = Mathf.Clamp01(value);
			material.SetFloat("_Desaturation", _desaturation);
			UpdateShaderValues();
		}

		/// <summary>
		/// Sets the color of the fill.
		/// </summary>
		/// <param name="value">Value.</param>
		public void SetFillColor(Color value)
		{
			if (fillColor == _fillColor && !(_fillColor != value)) return;
			_fillColor = fillColor = value;
			material.SetColor("_FillColor", _fillColor);
			UpdateShaderValues();
		}

		/// <summary>
		/// Sets the intensity of the fill.
		/// </summary>
		/// <param name="value">Value.</param>
		public void SetFillIntensity(float value)
		{
			if (fillIntensity == _fillIntensity && !(_fillIntensity != value)) return;
			_fillIntensity = fillIntensity = Mathf.Clamp01(value);
			material.SetFloat("_FillIntensity", _fillIntensity);
			UpdateShaderValues();
		}

		/// <summary>
		/// Sets the color of the overlay.
		/// </summary>
		/// <param name="value">Value.</param>
		public void SetOverlayColor(Color value)
		{
			if (overlayColor == _overlayColor && !(_overlayColor != value)) return;
			_overlayColor = overlayColor = value;
			material.SetColor("_OverlayColor", _overlayColor);
			UpdateShaderValues();
		}

		/// <summary>
		/// Sets the intensity of the overlay.
		/// </summary>
		/// <param name="value">Value.</param>
		public void SetOverlayIntensity(float value)
		{
			if (overlayIntensity == _overlayIntensity && !(_overlayIntensity != value)) return;
			_overlayIntensity = overlayIntensity = Mathf.Clamp01(value);
			material.SetFloat("_OverlayIntensity", _overlayIntensity);
			UpdateShaderValues();
		}


		/// <summary>
		/// Refreshes the UI Element so the changed shader values are applied
		/// </summary>
		private void UpdateShaderValues()
		{
			// Toggling enabled makes the graphic rebuild, so material values changed on an already
			// drawn image take effect.
			enabled = false;
			enabled = true;
		}

		/// <summary>
		/// Polling each frame, also in edit mode, picks up inspector changes to the public fields.
		/// </summary>
		private void Update()
		{
			SetDesaturation(desaturation);
			SetFillColor(fillColor);
			SetFillIntensity(fillIntensity);
			SetOverlayColor(overlayColor);
			SetOverlayIntensity(overlayIntensity);
		}
	}
}
