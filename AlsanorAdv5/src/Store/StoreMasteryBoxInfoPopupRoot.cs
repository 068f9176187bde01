/*
 * Scene root for the mastery box info popup. It exposes the box info view and the odds color, and
 * lists StorePopupRoot as its only popup source.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using UnityEngine;

namespace Alsanor.Adv5.Store
{
    public class StoreMasteryBoxInfoPopupRoot : PopupSceneRoot<StoreMasteryBoxInfoPopupRoot, StoreMasteryBoxInfoPopupController>
    {
        public BoxInfoView MasteryBoxInfoView;

        public Color OddsColor;

        public override Type[] GetPopupSources()
        {
            return new[] {typeof(StorePopupRoot)};
        }
    }
}
