/*
 * Holds scene references for the star box info popup: the info view and the colour given to the
 * odds. It names StarboxPopupRoot as the popup's only source.
 */
using System;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.Store
{
    public class StarBoxInfoPopupRoot : PopupSceneRoot<StarBoxInfoPopupRoot, StarBoxInfoPopupController>
    {
        public BoxInfoView StarBoxInfoView;

        [Header("Color")]
        public Color OddsColor;

        public override Type[] GetPopupSources()
        {
            return new[]
            {
                typeof(StarboxPopupRoot)
            };
        }
    }
}
