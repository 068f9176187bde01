/*
 * Tells whether a name contains a banned word from a semicolon-separated list given at
 * construction. Lowercased input is looked up in the set.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion;

namespace Alsanor.Adv5.PlayerProfiles
{
    public class ProfanityFilter
    {
        public HashSet<string> BannedWords { get; private set; }

        private readonly string[] inputSeparators = { "-", ".", ",", " ", "_", "=" };
        char bannedWordsAsTextSeparator = ';';

        public ProfanityFilter(string bannedWordsAsText)
        {
            InitializeBannedWords(bannedWordsAsText);
        }

        /// <summary>
        /// After SplitCamelCase, the whole input is looked up first. Then each piece split on dash,
        /// dot, comma, space, underscore or equals is looked up. With banned text "bad;word", a
        /// piece "bad" returns true.
        /// </summary>
        public bool IsBannedWord(string input)
        {
            input = StringUtils.SplitCamelCase(input);

            if (BannedWords.Contains(input.ToLower()))
            {
                return true;
            }

            var words = input.Split(inputSeparators, StringSplitOptions.RemoveEmptyEntries);

            foreach (var word in words)
            {
                if (!string.IsNullOrEmpty(word) && BannedWords.Contains(word.ToLower()))
                {
                    return true;
                }
            }

            return false;
        }

        private void InitializeBannedWords(string bannedWordsAsText)
        {
            // Entries are stored exactly as split, with no lowercasing or trimming; duplicates
            // collapse.
            BannedWords = new HashSet<string>(bannedWordsAsText.Split(bannedWordsAsTextSeparator));
        }
    }
}
