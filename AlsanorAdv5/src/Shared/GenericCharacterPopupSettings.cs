/*
 * Describes one character popup: which character and mood to show, its texts, the confirm button's
 * colour and highlight, and which buttons are visible.
 */
using System;

namespace Alsanor.Adv5.Shared
{
    public class GenericCharacterPopupSettings
    {
        public string CharacterId;
        public string CharacterMood;
        public string ButtonText;
        public ButtonColor Color;
        public bool ButtonHighlight;
        public string TitleText;
        public string MessageText;

        /// <summary>
        /// Flags, so values combine bitwise; the default below enables Confirm and Close together,
        /// value 3.
        /// </summary>
        [Flags]
        public enum Buttons
        {
            None = 0,
            Confirm = 1,
            Close = 2
        }

        public enum ButtonColor
        {
            Green,
            Blue,
            Red
        }

        public Buttons EnabledButtons = Buttons.Confirm | Buttons.Close;

    }
}
