using System;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// The string an enum member is written as in JSON, where it differs from the member's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumValueJsonAttribute : Attribute
    {
        public string Value { get; private set; }

        public EnumValueJsonAttribute(string value)
        {
            Value = value;
        }
    }
}
