/*
 * Scene root for the star box info popup; it holds the info view and lists the store popup as its
 * only source.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.Store
{
    public class StoreStarBoxInfoPopupRoot : PopupSceneRoot<StoreStarBoxInfoPopupRoot, StoreStarBoxInfoPopupController>
    {
        public StarBoxInfoView StarBoxInfoView;

        public override Type[] GetPopupSources()
        {
            return new[] { typeof(StorePopupRoot) };
        }
    }
}
