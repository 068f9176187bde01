/*
 * Invokes a delegate only when it is non-null, so optional callbacks and events can be raised
 * without a null check at each call site. The overloads cover zero, one and two arguments, which
 * are passed through unchanged.
 */
using System;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public static class ActionExtension
    {
        public static void SafeInvoke(this Action action)
        {
            if (action != null)
            {
                action();
            }
        }

        public static void SafeInvoke<T>(this Action<T> action, T arg)
        {
            if (action != null)
            {
                action(arg);
            }
        }

        public static void SafeInvoke<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
        {
            if (action != null)
            {
                action(arg1, arg2);
            }
        }
    }
}
