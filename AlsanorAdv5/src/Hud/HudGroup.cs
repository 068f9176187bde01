/*
 * Collects the per-resource HUD views under one typed container. Two extension methods map that
 * container type to the funnel source reported when the player runs out of currency or energy.
 * Each mapping is a fixed switch, and any type without a case falls back to Unknown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Alsanor.Adv5.OutOfCurrency;
using Alsanor.Adv5.OutOfEnergy;

namespace Alsanor.Adv5.Hud
{
    public class HudGroup : MonoBehaviour
    {
        /// <summary>
        /// Decides which funnel source the extension methods below report for this group.
        /// </summary>
        public HudGroupType Type;

        public RectTransform RectTransform;
        public CoinsHudView CoinsHud;
        public DiamondsHudView DiamondsHud;
        public EnergyHudView EnergyHud;
        public ResourceHudView StarsHud;
        public FlowersHudView FlowersHud;
        public MasteryboxHudView MasteryboxHud;
        public HeartsHudView HeartsHud;
    }

    public static class HudTypeExtensions
    {
        public static OutOfCurrencyFunnelSource ToOutOfCurrencyFunnelSource(this HudGroupType type)
        {
            switch (type)
            {
                case HudGroupType.Island:
                    return OutOfCurrencyFunnelSource.Iso;
                case HudGroupType.SceneBrowser:
                    return OutOfCurrencyFunnelSource.SceneBrowser;
                case HudGroupType.EndRound:
                    return OutOfCurrencyFunnelSource.EndRound;
                // Only the currency mapping handles the shrub shop popup, reporting it as
                // VisitFriends.
                case HudGroupType.ShrubShopPopup:
                    return OutOfCurrencyFunnelSource.VisitFriends;
            }
            return OutOfCurrencyFunnelSource.Unknown;
        }

        /// <summary>
        /// Only Island, SceneBrowser and EndRound have cases here, so ShrubShopPopup yields
        /// Unknown, unlike in the currency mapping.
        /// </summary>
        public static OutOfEnergyFunnelSource ToOutOfEnergyFunnelSource(this HudGroupType type)
        {
            switch (type)
            {
                case HudGroupType.Island:
                    return OutOfEnergyFunnelSource.Iso;
                case HudGroupType.SceneBrowser:
                    return OutOfEnergyFunnelSource.SceneBrowser;
                case HudGroupType.EndRound:
                    return OutOfEnergyFunnelSource.EndRound;
                default:
                    return OutOfEnergyFunnelSource.Unknown;
            }
        }
    }
}
