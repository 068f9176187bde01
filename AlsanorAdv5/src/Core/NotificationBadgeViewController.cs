/*
 * Sets a badge's number or "!" text and scales it in or out, either at once or as a DOTween scale
 * tween. cachedNumber holds the shown state: 0 is hidden, -1 is the "!" notice or just shown, and
 * a positive value is the last number shown. Init must run first, since every other method uses
 * badgeView.
 */
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
	public class NotificationBadgeViewController
	{
	    protected NotificationBadgeView badgeView;
	    protected NotificationBadgeView view => badgeView;

	    protected int cachedNumber;

		public void Init(NotificationBadgeView view)
		{
			this.badgeView = view;
			this.badgeView.gameObject.SetActive (true);
			// Starts at zero scale, matching cachedNumber's initial 0, which means hidden.
			this.badgeView.transform.localScale = Vector2.zero;
	    }

		public void Display(int number, bool animate = true)
		{
			// A repeated number skips all work; 0 while already hidden also returns here.
			if (cachedNumber == number)
			{
				return;
			}

			if (number > 0)
			{
				SetText(number);

				if(IsHidden())
				{
					Show (animate);
				}
			}
			else
			{
				// Zero or negative numbers hide the badge, and the return keeps Hide's reset to 0
				// instead of storing the number.
				Hide(animate);
				return;
			}

			cachedNumber = number;
		}

        bool IsHidden()
        {
            return cachedNumber == 0;
        }

        public void DisplayNotification(bool animate = true)
        {
            if (cachedNumber == -1)
            {
                return;
            }

            SetNotificationText ();

            if (IsHidden())
            {
                Show (animate);
            }

            cachedNumber = -1;
        }

        public void Hide(bool animate = true)
		{
            if (cachedNumber == 0)
            {
                return;
            }

            if (animate)
            {
                HideBadgeAnimation();
            }
            else
            {
                badgeView.transform.localScale = Vector2.zero;
            }

	        cachedNumber = 0;
	    }

		protected void Show(bool animate) {
			if (animate) {
				ShowBadgeAnimation ();
			} else {
				badgeView.transform.localScale = Vector3.one;
			}
            // Marks the badge as visible so IsHidden turns false; Display then overwrites this
            // with the actual number.
            cachedNumber = -1;
		}

        void SetNotificationText()
        {
            badgeView.Text.text = "!";
        }

        private void SetText(int number)
		{
			badgeView.Text.text = number.ToString();
		}

		private void ShowBadgeAnimation()
		{
			badgeView.transform
					.DOScale(Vector3.one, badgeView.ScaleInAnimationDuration)
					.SetEase(badgeView.ScaleInAniamtionEase);
		}

		private void HideBadgeAnimation()
		{
			badgeView.transform
					.DOScale(0f, badgeView.ScaleOutAnimationDuration)
					.SetEase(badgeView.ScaleOutAniamtionEase);
		}
	}
}
