/*
 * Exposes DefaultDate, equal to DateTime.MinValue, the earliest representable DateTime.
 */
using System;

namespace Alsanor.Adv5.Anniversary
{
    public static class AnniversaryConstants
    {
        public static readonly DateTime DefaultDate = DateTime.MinValue;
    }
}
