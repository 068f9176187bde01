using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using static Alsanor.Adv5.Core.DisposableExtension;

namespace Alsanor.Adv5.Landmark
{
	/// <summary>
	/// The level step at the end of a sequence: its title, its icon (downloaded when needed, with
	/// a preloader meanwhile) and a checkmark once it is complete.
	/// </summary>
	public class LevelSequenceController : SequenceController
	{
		/// <summary>
		/// The icon download in flight, disposed with the cell or when the cell shows another step.
		/// </summary>
		protected Future loadingFuture;

		private LevelSequenceView LevelView
		{
			get { return (LevelSequenceView) View; }
		}

		public override void Update(SequenceState data, int index)
		{
			loadingFuture.SafeDispose();
			loadingFuture = null;

			base.Update(data, index);

			var complete = IsComplete();
			LevelView.Checkmark.SetActive(complete);
			LevelView.FlowerContainer.SetActive(!complete);
			LevelView.Preloader.SetActive(false);
			InitImage();
		}

		protected override void InitText()
		{
			InitCustomText();
			base.InitText();
		}

		protected virtual void InitCustomText()
		{
			View.Title.text = LocalisationService.GetText("popup.landmark.level", new object[] {"level_number", Data.Index});
		}

		/// <summary>
		/// The landmark's level art is part of the view; subclasses with downloaded icons replace it.
		/// </summary>
		protected virtual void InitImage()
		{
			LevelView.Image.color = Color.white;
		}

		protected void ReplaceIcon(Sprite sprite)
		{
			LevelView.Image.sprite = sprite;
			LevelView.Image.color = Color.white;
			LevelView.Preloader.SetActive(false);
		}

		protected void OnDownloadProgress(float progress)
		{
			LevelView.Preloader.SetActive(progress < 1f);
			LevelView.PreloaderProgress.fillAmount = progress;
		}

		public override IEnumerator CompleteSequence()
		{
			LevelView.Checkmark.SetActive(true);
			LevelView.FlowerContainer.SetActive(false);
			return Coroutines.Coroutines.Empty();
		}

		public override void Dispose()
		{
			loadingFuture.SafeDispose();
			base.Dispose();
		}
	}
}
