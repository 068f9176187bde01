// Stands in for the Unity engine: UnityEngine.Assertions.Assert, which throws AssertionException
// when a check fails (as the engine does with Assert.raiseExceptions set).
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) { }
    }

    public static class Assert
    {
    }
}
