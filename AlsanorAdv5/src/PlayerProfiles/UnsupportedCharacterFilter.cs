/*
 * Strips from a string every character that is not in the set built from the constructor's text.
 * The remaining characters keep their order.
 */
using System.Collections.Generic;
using System.Text;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.PlayerProfiles
{
    public class UnsupportedCharacterFilter
    {
        private readonly StringBuilder builder = new StringBuilder();

        public UnsupportedCharacterFilter(string supportedCharactersAsText)
        {
            InitializeSupportedCharacters(supportedCharactersAsText);
        }

        public HashSet<char> SupportedCharacters { get; set; }

        /// <summary>
        /// Reuses one StringBuilder and clears it on each call. With supported text "abc", "a1b!c"
        /// becomes "abc".
        /// </summary>
        public string Filter(string value)
        {
            builder.Clear();

            foreach (char c in value)
            {
                if (SupportedCharacters.Contains(c))
                {
                    builder.Append(c);
                }
            }

            return builder.ToString();
        }

        private void InitializeSupportedCharacters(string supportedCharactersAsText)
        { 
            // Each character of the text becomes a member, so the text needs no separators and
            // repeated characters do no harm.
            SupportedCharacters = new HashSet<char>(supportedCharactersAsText.ToCharArray());
        }
    }
}
