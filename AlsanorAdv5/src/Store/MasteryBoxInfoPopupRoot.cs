/*
 * Scene root of the mastery box info popup, exposing the box view and odds color that its
 * controller uses, and naming StarboxPopupRoot as its popup source.
 */
namespace Alsanor.Adv5.Store
{
    using System;
    using Core;
    using Island;
    using UnityEngine;

    public class MasteryBoxInfoPopupRoot : PopupSceneRoot<MasteryBoxInfoPopupRoot, MasteryBoxInfoPopupController>
    {
        public BoxInfoView MasteryBoxInfoView;

        [Header("Color")]
        public Color OddsColor;

        public override Type[] GetPopupSources()
        {
            return new[] { typeof(StarboxPopupRoot) };
        }
    }
}
