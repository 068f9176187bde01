/*
 * Empties a StringBuilder by setting Length to 0 and returns it for chaining. When StringBuilder
 * has its own Clear instance method, C# calls that instead.
 */
using System.Text;

namespace Alsanor.Adv5.Core
{
    public static class StringBuilderExtension
    {
        public static StringBuilder Clear(this StringBuilder builder)
        {
            builder.Length = 0;
            return builder;
        }
    }
}
