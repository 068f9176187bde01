/*
 * Asset that maps string keys to IsoItemEffect components. It is edited in the Inspector and
 * created from the asset menu.
 */
using System;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    [CreateAssetMenu(fileName = "iso_items_fx_library", menuName = "June's Journey/IsoItem Effect Library")]
    public class IsoItemEffectLibrary : ScriptableObject
    {
        /// <summary>
        /// A concrete, non-generic Serializable subclass, so that Unity can serialize the
        /// dictionary field.
        /// </summary>
        [Serializable]
        public class StringToIsoEffect : SerializableDictionary<string, IsoItemEffect>
        {
        }

        public StringToIsoEffect EffectList = new StringToIsoEffect();
    }
}
