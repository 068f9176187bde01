using System;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Drives the view of one iso item on the island: puts it on the world position of its grid
    /// origin (of its TempPosition while it is moved), gives it its sprite and animation, its
    /// sorting order and its selected look. Regions, landmarks and static items have their own
    /// subclasses.
    /// </summary>
    public class IsoItemViewController : IDisposable
    {
        /// <summary>
        /// The selected item draws above every other.
        /// </summary>
        public const int SelectedItemSortingOrder = 600;

        [Inject] public GridMap GridMap { protected get; set; }
        [Inject] public IsoItemSpriteRegistry IsoItemSpriteRegistry { protected get; set; }

        public IsoItemView View { get; private set; }
        public IsoItemState IsoItem { get; private set; }
        public bool IsSelected { get; private set; }

        public virtual void Init(IsoItemView view, IsoItemState isoItem)
        {
            View = view;
            IsoItem = isoItem;
            Setup();
        }

        protected virtual void Setup()
        {
            View.gameObject.SetActive(true);
            UpdatePosition();
            UpdateSprite();
            EDITOR_UpdateName();
        }

        /// <summary>
        /// The sprite and animation of the item's level, where its bundle has them.
        /// </summary>
        public void UpdateSprite()
        {
            var sprite = IsoItemSpriteRegistry.GetSprite(IsoItem);
            if (sprite != null)
            {
                SetSprite(sprite);
            }
            var frames = IsoItemSpriteRegistry.GetAnimationFrames(IsoItem);
            if (frames.Length > 0)
            {
                SetAnimation(frames);
            }
        }

        /// <summary>
        /// Moves the view to the item's TempPosition, which is its origin unless it is being moved.
        /// </summary>
        public virtual void UpdatePosition()
        {
            var size = IsoItem.Config != null ? IsoItem.Config.Size : 1;
            SetPosition(Grid.GridToWorldPosition(IsoItem.TempPosition));
            SetSortingZPosition(IsSelected ? SelectedItemSortingOrder : Grid.SortingOrder(IsoItem.TempPosition, size));
        }

        protected void SetPosition(Vector3 position)
        {
            View.transform.position = position;
        }

        /// <summary>
        /// Names the view after its item and place, so the scene lists it readably.
        /// </summary>
        protected void EDITOR_UpdateName()
        {
            View.name = string.Format("{0} {1}", IsoItem.Id, IsoItem.Origin);
        }

        public void SetSprite(Sprite sprite)
        {
            if (View.Item != null)
            {
                View.Item.sprite = sprite;
            }
        }

        public void SetAnimation(Sprite[] frames)
        {
            if (View.Animator != null && IsoItem.Config.Animation != null)
            {
                View.Animator.Play(frames, IsoItem.Config.Animation);
            }
        }

        public void SetVisible(bool visible)
        {
            View.gameObject.SetActive(visible);
        }

        public virtual void SetSortingZPosition(int sortingOrder)
        {
            if (View.Item != null)
            {
                View.Item.sortingOrder = sortingOrder;
            }
        }

        public virtual void Select(bool animate = true)
        {
            IsSelected = true;
            UpdatePosition();
        }

        /// <summary>
        /// Back to the item's origin (a move that was not kept is dropped).
        /// </summary>
        public virtual void Deselect(bool animate = true)
        {
            IsSelected = false;
            IsoItem.TempPosition = IsoItem.Origin;
            UpdatePosition();
            EDITOR_UpdateName();
        }

        /// <summary>
        /// Shakes an item that can't be selected: its sprite punches out and back.
        /// </summary>
        public virtual void ShowUnselectable()
        {
            if (View.Item != null)
            {
                View.Item.transform.DOKill(true);
                View.Item.transform.DOPunchScale(Vector3.one * 0.1f, 0.3f);
            }
        }

        public virtual Vector3 GetViewCenterPosition()
        {
            var size = IsoItem.Config != null ? IsoItem.Config.Size : 1;
            return Grid.WorldPositionUsingAlignment(IsoItem.TempPosition, size, Alignment.Center);
        }

        public virtual void Dispose()
        {
            if (View != null)
            {
                UnityEngine.Object.Destroy(View.gameObject);
            }
        }
    }
}
