using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Coroutines;
using Log = NLog.Log;

namespace Alsanor.Adv5.Core
{
    public static class CoroutinesExtension
    {
        private static readonly Log Log = NLog.Log.Logger<Future>();

        /// <summary>
        /// Starts the routine fire-and-forget: an exception it throws is logged and ends only this
        /// routine, never the caller or the frame. The returned future can still be disposed to
        /// stop it; the token, when given, stops it as well.
        /// </summary>
        public static Future<object> StartAndCatch(this IEnumerator routine, ICancellationToken token = null)
        {
            return Coroutines.Coroutines.Start(routine.Catch(exception => Log.Error("Routine failed: {0}", exception)), token);
        }

        /// <summary>
        /// As above, and runs <paramref name="always"/> once the routine has ended, whether it finished or threw.
        /// </summary>
        public static Future<object> StartAndCatch(this IEnumerator routine, Action always)
        {
            return Coroutines.Coroutines.Start(routine.Catch(exception => Log.Error("Routine failed: {0}", exception)).ContinueWith(always));
        }

        /// <summary>
        /// The typed form: the returned future also gives the routine's last value.
        /// </summary>
        public static Future<T> StartAndCatch<T>(this IEnumerator<T> routine, ICancellationToken token = null)
        {
            return Coroutines.Coroutines.Start(routine.Catch(exception => Log.Error("Routine failed: {0}", exception)), token);
        }
    }
}
