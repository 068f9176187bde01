/*
 * Maps a positive size to a vertical offset vector for floating items, logging a warning and
 * falling back to Vector3.zero for any size not in the table; disposal holds nothing to release.
 */
using System;
using System.Collections.Generic;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class FloatingBaseController : IDisposable
    {
        private readonly Log Log = Log.Logger<FloatingBaseController>();
        /// <summary>
        /// Sizes 1 to 5 step up by 100 on Y, so size 3 gives (0, 300, 0); size 6 maps to zero,
        /// which matches the fallback but logs no warning.
        /// </summary>
        private readonly Dictionary<int, Vector3> SizeToOffsetMap = 
            new Dictionary<int,Vector3>{{1,new Vector3(0,100f,0)},
                                        {2,new Vector3(0,200f,0)},
                                        {3,new Vector3(0,300f,0)},
                                        {4,new Vector3(0,400f,0)},
                                        {5,new Vector3(0,500f,0)},
                                        {6,new Vector3(0,0f,0)}};

        public Vector3 GetItemOffsetForSize(int size)
        {
            Assert.That(size > 0, "Size must be bigger than 0");
            var result = Vector3.zero;
            // On a miss, TryGetValue sets result to default(Vector3), which is zero, so size 7
            // returns (0, 0, 0).
            if (!SizeToOffsetMap.TryGetValue(size, out result))
            {
                Log.Warn($"No offset defined for size {size}. Using Vector3.zero!");
            }

            return result;
        }

        public void Dispose()
        {
        }
    }
}
