/*
 * Per-cell state for one avatar. The id is fixed after construction, while the unlocked and
 * selected flags stay writable.
 */
namespace Alsanor.Adv5.PlayerProfiles
{
    public class PlayerProfileAvatarSelectionData {
        public PlayerProfileAvatarSelectionData(int avatarId, bool isUnlocked, bool isSelected) {
            AvatarId = avatarId;
            IsUnlocked = isUnlocked;
            IsSelected = isSelected;
        }

        public int AvatarId { get; private set; }
        public bool IsUnlocked { get; set; }
        public bool IsSelected { get; set; }
    }
}
