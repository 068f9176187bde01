/*
 * Declares HudGroupType, the screens and popups a HUD view can belong to, and the contract for a
 * resource HUD controller. OnRegistered gives the controller its view and group, its updates can
 * be paused and resumed, and the shown resource can be refreshed or forced.
 */
using System;
using UnityEngine;

namespace Alsanor.Adv5.Hud
{
    public enum HudGroupType
    {
        Undefined,
        /// <summary>
        /// UNDEFINED is an alias of Undefined, so both are 0; None is the last value, not the zero
        /// one.
        /// </summary>
        UNDEFINED = Undefined,
        Island,
        Funnel,
        SceneBrowser,
        EndRound,
        OutOfEnergy,
        OutOfDiamonds,
        OutOfCoins,
        Store,
        Landmark,
        StarboxPopup,
        ShrubShopPopup,
        EnergyReward,
        Storage,
        Mailbox,
        LifeCycleSale,
        Challenges,
        DailyLoginBonus,
        Shop,
        Cafe,
        TipShop,
        TimeLimitedEvents,
        HolidaySale,
        DrinkSelector,
        ClubCreation,

        None
    }

    public interface IHudViewController : IDisposable
    {
        void OnRegistered(ResourceHudView view, HudGroupType groupType);

        void PreventUpdate();
        void ContinueUpdate();

        void UpdateResource(bool isAnimated = true);

        void ForceUpdateResource(bool isAnimated = true);

        void ForceUpdateResource(int addValue);

        Vector2 IconScreenPosition();

        void FlashIcon(float duration);

        void FlashIcon(bool flashingActive);
    }
}
