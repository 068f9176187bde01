/*
 * Fills one reused list cell from its selection data. It first switches off frame, logo and
 * pattern, then sets the background colour, using grey when the data has none. Frame and logo are
 * switched back on only when the data carries a sprite for them. Finally the cell button is wired
 * to report this cell's index.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class ClubAvatarSelectionViewController : CellViewController<ClubAvatarSelectionData, ClubAvatarSelectionView>
    {
        public override void Update(ClubAvatarSelectionData data, int index)
        {
            // Cells are reused, so the optional parts are switched off first and only the updates
            // below turn back on what the current data supplies.
            DisableComponents();
            UpdateColor(data);
            UpdateFrame(data);
            UpdateLogo(data);

            // Clearing the old listeners stops a reused cell from also reporting the index it had
            // before.
            View.Avatar.Button.onClick.RemoveAllListeners();
            View.Avatar.Button.onClick.AddListener(() => data.OnButtonClick.SafeInvoke(index));
        }

        private void DisableComponents()
        {
            View.Avatar.Frame.enabled = false;
            View.Avatar.Logo.enabled = false;
            View.Avatar.Pattern.enabled = false;
        }

        private void UpdateColor(ClubAvatarSelectionData data)
        {
            if (data.Color.HasValue)
            {
                View.Avatar.ColoredBackground.color = data.Color.Value;
            }
            else
            {
                View.Avatar.ColoredBackground.color = UnityEngine.Color.grey;
            }
        }

        private void UpdateFrame(ClubAvatarSelectionData data)
        {
            if (data.Frame.HasValue)
            {
                PlayerProfileAvatarUtil.SetAvatarImage(View.Avatar.Frame, data.Frame.Value);
                View.Avatar.Frame.enabled = true;
            }

            if (data.FrameMask.HasValue)
            {
                PlayerProfileAvatarUtil.SetAvatarImage(View.Avatar.FrameMask, data.FrameMask.Value);
            }
        }

        private void UpdateLogo(ClubAvatarSelectionData data)
        {
            if (data.Logo.HasValue)
            {
                PlayerProfileAvatarUtil.SetAvatarImage(View.Avatar.Logo, data.Logo.Value);
                View.Avatar.Logo.enabled = true;
            }
        }
    }
}
