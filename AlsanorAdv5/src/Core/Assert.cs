/*
 * Checks conditions only when the current environment is CI, throwing AssertException on failure.
 * It also keeps one process-wide write-mode flag: StartWrite sets it, FinishWrite clears it, and
 * InWriteMode logs an error instead of throwing when it is clear.
 */
namespace Alsanor.Adv5.Core
{
    using System;
    using Alsanor.Adv5.Core;

    public static class Assert
    {
        private static bool _inWriteMode;
        /// <summary>
        /// In every environment other than CI this returns at once, so a false condition passes
        /// silently.
        /// </summary>
        public static void That(bool condition, string message)
        {
            if (AppEnvironment.GetCurrent() != AppEnvironment.CI)
            {
                return;
            }

            if (!condition)
            {
                throw new AssertException(message);
            }
        }

        public static void StartWrite()
        {
            _inWriteMode = true;
        }

        public static void FinishWrite()
        {
            _inWriteMode = false;
        }

        public static void InWriteMode()
        {
            if (!_inWriteMode)
            {
                var log = NLog.Log.Logger<object>();
                log.Error("Not in WriteMode");
            }
        }
    }

    public class AssertException : Exception
    {
        public AssertException(string message) : base(message)
        {
        }
    }
}
