using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public static class UrlUtil
    {
        /// <summary>
        /// Opens the address outside the game (the browser, or the app that owns the link); empty
        /// addresses are ignored.
        /// </summary>
        public static void OpenWindow(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            Application.OpenURL(url);
        }
    }
}
