/*
 * Method attribute that names a scene root type and a duration, 2 by default. AllowMultiple false
 * limits it to one use per method.
 */
using System;
using System.ComponentModel;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Testing
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false), DisplayName("Screenshot")]
    public class Screenshot : Attribute
    {
        public Screenshot(Type type, float duration = 2f)
        {
            SceneRootType = type;
            Duration = duration;
        }

        public Type SceneRootType { get; private set; }
        public float Duration { get; private set; }
    }
}
