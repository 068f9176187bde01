/*
 * Converts a queue message's microsecond timestamp into a DateTime.
 */
using System;
using UnityEngine;
using Alsanor.MessageQueue;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Core {
    public static class MessageExtension {

        public static DateTime DateTimeFromTimestamp<T>(this Message<T> msg) {
            if (msg == null) {
                return default(DateTime);
            }
            // Multiplying microseconds by 10^-6 gives seconds, so 1,500,000 becomes 1.5. A null
            // message yields default(DateTime).
            double seconds = msg.TimestampInMicroSeconds * Mathf.Pow(10, -6);
            return seconds.FromUnixTimestamp();
        }
    }
}
