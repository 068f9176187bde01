/*
 * Kinds of local notification, serialised through EnumConverter. None is the zero default, and the
 * others run from UpgradeFinished at 1 to VisitFriend at 5.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
#pragma warning disable SA1503, SA1500, SA1512, SA1502
    [JsonConverter(typeof(EnumConverter<LocalNotificationType>))]
    public enum LocalNotificationType
    {
        None,
        UpgradeFinished,
        EnergyRefill,
        NewChapterAvailable,
        Landmark,
        VisitFriend
    }
}
