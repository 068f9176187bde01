/*
 * Builds DooberFlyConfig values for challenge tasks. Each factory sets the flying resource and
 * amount, a screen origin and a sorting order. Each also flies toward the resource, shows the
 * flourish and leaves input unblocked.
 */
using Alsanor.Adv5.Services;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Settings for one doober flight. Unset bools default to false, except KeepCollision and
    /// ContinueSimulation, which default to true.
    /// </summary>
    public class DooberFlyConfig
    {
        public DooberFlyDirection Direction;
        public bool ShowFlourish;
        public bool BlockInput;

        public bool UseDooberResourceAmount;
        public DooberResource Resource;
        public Vector2 ScreenPos;
        public int SortingOrder;
        public bool IgnoresHud;
        public bool IsMeshRenderer;
        public bool KeepCollision = true;
        public bool ContinueSimulation = true;
    }

    public class DooberFlyConfigFactory
    {
        /// <summary>
        /// Challenge pips of the given amount, with useResourceAmount copied straight to
        /// UseDooberResourceAmount and defaulting to true.
        /// </summary>
        public static DooberFlyConfig CreateChallengesTaskPipDooberConfig(int amount, Vector2 originPos, int sortingOrder, bool useResourceAmount = true)
        {
            var pipResource = new DooberResource
            {
                Type = ResourceType.ChallengePip,
                Amount = amount
            };

            return new DooberFlyConfig
            {
                Direction = DooberFlyDirection.ToResource,
                Resource = pipResource,
                ScreenPos = originPos,
                SortingOrder = sortingOrder,
                ShowFlourish = true,
                BlockInput = false,
                UseDooberResourceAmount = useResourceAmount
            };
        }

        /// <summary>
        /// The reward's type and amount come from the config, and UseDooberResourceAmount stays
        /// false here.
        /// </summary>
        public static DooberFlyConfig CreateChallengesTaskRewardDooberConfig(RewardConfig config, Vector2 originPos, int sortingOrder)
        {
            var amount = config.Amount;
            var resourceType = config.GetResourceType();
            
            var pipResource = new DooberResource
            {
                Type = resourceType,
                Amount = amount
            };
            
            // IgnoresHud is set for any resource other than coins, diamonds or energy. For
            // example, a pip reward ignores the HUD while a coin reward does not.
            return new DooberFlyConfig
            {
                Direction = DooberFlyDirection.ToResource,
                Resource = pipResource,
                ScreenPos = originPos,
                SortingOrder = sortingOrder,
                ShowFlourish = true,
                BlockInput = false,
                IgnoresHud = resourceType != ResourceType.Coin && resourceType != ResourceType.Diamond && resourceType != ResourceType.Energy
            };
        }
        
        /// <summary>
        /// Same as the pip config but with event tokens as the resource.
        /// </summary>
        public static DooberFlyConfig CreateChallengesTaskEventDooberConfig(int amount, Vector2 originPos, int sortingOrder, bool useResourceAmount = true)
        {
            var pipResource = new DooberResource
            {
                Type = ResourceType.EventToken,
                Amount = amount
            };

            return new DooberFlyConfig
            {
                Direction = DooberFlyDirection.ToResource,
                Resource = pipResource,
                ScreenPos = originPos,
                SortingOrder = sortingOrder,
                ShowFlourish = true,
                BlockInput = false,
                UseDooberResourceAmount = useResourceAmount
            };
        }
    }
}
