/*
 * Names a full-screen energy reward by its bar count, from one to three.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.EnergyFullScreenReward
{
    public enum EnergyRewardType
    {
        OneBar,
        TwoBars,
        ThreeBars
    }
}
