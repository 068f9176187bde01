/*
 * Runs the scrollable landmark sequence list. Each cell's state picks a dot or level controller,
 * and each controller is mapped to its view. It also sets up the start marker, which is a plain
 * dot for level 1 or a downloaded level icon otherwise. It tracks a single highlighted cell and
 * offers instant and animated centering, plus a coroutine chain that fills a bar and completes a
 * sequence. Init must run first because it stores the view and the downloader.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using static Alsanor.Adv5.Core.CoroutinesExtension;
using static Alsanor.Adv5.Core.DisposableExtension;
using static Alsanor.Adv5.Core.ScrollRectExtensions;
using static Alsanor.Coroutines.Coroutines;
using UnityEngine.UI;

namespace Alsanor.Adv5.Landmark
{
	public class SequenceListController : ScrollRectController<SequenceState, SequenceController, SequenceView>
	{
		private const float SnapTime = 0.25f;

		protected SequenceListView sequenceListView;
		/// <summary>
		/// The value -1 means no cell is currently highlighted.
		/// </summary>
		private int currentHighlight = -1;
		/// <summary>
		/// Only assigned when the start level is above 1, and released in Dispose.
		/// </summary>
		private Future<object> loadingFuture;

		private ILandmarkDownloader downloader;

		[Inject]
		public LocalisationService LocalisationService { private get; set; }

		public virtual void Init(SequenceListView sequenceListView, ILandmarkDownloader iconDownloader)
		{
			this.sequenceListView = sequenceListView;
			downloader = iconDownloader;
			// GetViewMapping reads sequenceListView, so the assignment above must come first.
			Init(sequenceListView.ScrollRect, GetViewMapping());
		}

		protected virtual Dictionary<Type, SequenceView> GetViewMapping()
		{
			var viewMapping = new Dictionary<Type, SequenceView>();
			viewMapping.Add(typeof(DotSequenceController), sequenceListView.DotSequenceView);
			viewMapping.Add(typeof(LevelSequenceController), sequenceListView.LevelSequenceView);
			return viewMapping;
		}

		public void InitStartDot(string id, int level)
		{
			var text = LocalisationService.GetText("popup.landmark.level", new object[] {"level_number", level});
			// Level 1 shows a plain dot. Any other level shows the icon at alpha 0 with an empty
			// preloader until the download finishes.
			if (level == 1)
			{
				sequenceListView.StartDotText.text = text;
				sequenceListView.StartDot.SetActive(true);
				sequenceListView.StartLevel.SetActive(false);
				sequenceListView.StartLevelPreloader.SetActive(false);
			}
			else
			{
				sequenceListView.StartLevelText.text = text;
				sequenceListView.StartDot.SetActive(false);
				sequenceListView.StartLevel.SetActive(true);
				sequenceListView.StartLevelImage.color = new Color(1, 1, 1, 0);
				sequenceListView.StartLevelPreloader.SetActive(true);
				sequenceListView.StartLevelPreloaderProgress.fillAmount = 0;

				// While downloading, progress callbacks fill the preloader bar. On success the
				// sprite is applied, made opaque, and the preloader is hidden.
				loadingFuture = downloader.GetIconAsync(id, level, OnDownloadProgress).ContinueWith(
					delegate(Sprite sprite)
					{
						sequenceListView.StartLevelImage.sprite = sprite;
						sequenceListView.StartLevelImage.color = Color.white;
						sequenceListView.StartLevelPreloader.SetActive(false);
					}).StartAndCatch();
			}
		}

		private void OnDownloadProgress(float progress)
		{
			sequenceListView.StartLevelPreloaderProgress.fillAmount = progress;
		}

		public void Highlight(int index, SequenceHighlightType highlightType)
		{
			// The previous highlight is cleared first so at most one cell is highlighted, and
			// passing None only clears it.
			if (currentHighlight != -1)
			{
				SetHighlightType(currentHighlight, SequenceHighlightType.None);
				currentHighlight = -1;
			}

			if (highlightType != SequenceHighlightType.None)
			{
				SetHighlightType(index, highlightType);
				currentHighlight = index;
			}
		}

		public override void CenterCell(int index)
		{
			// The layout is rebuilt so the focus anchor reflects current content sizes, and
			// zeroing velocity afterwards stops inertia from moving the centered cell.
			LayoutRebuilder.ForceRebuildLayoutImmediate(Content);
			// Out-of-range indices are clamped, so index 10 with 6 cells centers cell 5.
			index = Mathf.Clamp(index, 0, CellCount - 1);
			var viewController = GetOrActivateCellViewController(index);
			ScrollRect.CenterObject(viewController.GetFocusAnchor());
			ScrollRect.velocity = Vector2.zero;
			HandlePositionChanged();
		}

		public IEnumerator AnimateCenterCell(int index)
		{
			index = Mathf.Clamp(index, 0, CellCount - 1);
			return ScrollRect.CenterObject(GetOrActivateCellViewController(index).GetFocusAnchor(), SnapTime, HandlePositionChanged);
		}

		public IEnumerator CompleteBar(int index)
		{
			index = Mathf.Clamp(index, 0, CellCount - 1);
			var cellContainer = cellContainers[index];
			var data = cellContainer.GetCellData();

			// The chain scrolls to the cell, increments its BarProgress, and animates the bar,
			// which yields whether the sequence completed. If it did, the chain recenters and runs
			// the cell's CompleteSequence; otherwise it ends with an empty coroutine. The cell's
			// controller is fetched again at every step.
			return ScrollRect.CenterObject(GetOrActivateCellViewController(index).GetFocusAnchor(), SnapTime, HandlePositionChanged)
				.ContinueWith(() => data.BarProgress++)
				.ContinueWith(() => GetOrActivateCellViewController(index).AnimateBarProgress())
				.ContinueWith(delegate(bool sequenceComplete)
				{
					if (sequenceComplete)
					{
						return ScrollRect.CenterObject(GetOrActivateCellViewController(index).GetFocusAnchor(), SnapTime, HandlePositionChanged)
							.ContinueWith(() => GetOrActivateCellViewController(index).CompleteSequence());
					}

					return Empty();
				});
		}

		public void EnableScrollRect(bool status)
		{
			ScrollRect.enabled = status;
		}

		protected override Type GetCellViewControllerType(SequenceState cellData, int index)
		{
			// IsLevel selects the level controller, and every other cell gets a dot controller.
			if (cellData.IsLevel)
				return typeof(LevelSequenceController);
			return typeof(DotSequenceController);
		}

		private void SetHighlightType(int index, SequenceHighlightType highlightType)
		{
			// Indices at or beyond the container count are ignored.
			if (index >= cellContainers.Count)
			{
				return;
			}

			var cellContainer = cellContainers[index];
			var data = cellContainer.GetCellData();
			data.Highlight = highlightType;
			// The changed state is written back through UpdateCellData.
			cellContainer.UpdateCellData(data);
		}

		public override void Dispose()
		{
			loadingFuture.SafeDispose();
			base.Dispose();
		}
	}
}
