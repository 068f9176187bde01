/*
 * Shares a vector whose z is 360, one full turn about z as Euler angles in degrees.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public class VectorConstants
    {
        public static Vector3 Vector3Forward360 = new Vector3(0f, 0f, 360f);
    }
}
