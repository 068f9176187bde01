/*
 * Lets a coroutine wait, polling once per step, until other code calls Complete; the generic form
 * also carries a result. Complete may come before or during Await, and Reset makes the object
 * reusable.
 */
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Adv5.Core
{
    public class WaitForCompletion
    {
        public bool IsComplete { get; private set; }

        public void Complete()
        {
            IsComplete = true;
        }

        public IEnumerator Await()
        {
            while (!IsComplete)
            {
                yield return null;
            }
        }

        public void Reset()
        {
            IsComplete = false;
        }
    }

    public class WaitForCompletion<T>
    {
        public T Result { get; private set; }

        public bool IsComplete { get; private set; }

        public void Complete(T result)
        {
            IsComplete = true;
            Result = result;
        }

        /// <summary>
        /// Yields default(T) while waiting, then Result as the last element, so the enumerator's
        /// final Current is the result.
        /// </summary>
        public IEnumerator<T> Await()
        {
            while (!IsComplete)
            {
                yield return default(T);
            }

            yield return Result;
        }

        public void Reset()
        {
            IsComplete = false;
            Result = default(T);
        }
    }
}
