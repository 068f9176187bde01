/*
 * Options that a caller fills in before showing the generic popup; by default both Confirm and
 * Close are enabled.
 */
namespace Alsanor.Adv5.Shared
{
    public class GenericPopupSettings
    {
        public GenericPopupButtons EnabledButtons = GenericPopupButtons.Confirm | GenericPopupButtons.Close;
        public string CharacterId;
        public string CharacterMood;
        public string ButtonText;
        public GenericPopupButtonColor Color;
        public bool ButtonHighlight;
        public string TitleText;
        public string MessageText;
        public bool Blur;
        public bool RestorePreviousBlur;
    }
}
