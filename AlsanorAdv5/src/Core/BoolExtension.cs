/*
 * Converts a bool to 1 for true and 0 for false, as a float or an int.
 */
namespace Alsanor.Adv5.Core
{
    public static class BoolExtension
    {
        public static float ToFloat01(this bool value)
        {
            return value ? 1.0f : 0.0f;
        }

        public static int ToInt01(this bool value)
        {
            return value ? 1 : 0;
        }
    }
}
