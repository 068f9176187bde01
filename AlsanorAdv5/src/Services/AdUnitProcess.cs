/*
 * Wraps one asynchronous ad SDK call as a coroutine that ends in a MediationResult. Execute resets
 * the stored result, marks the process active and lets the subclass make its call in AdUnitCall.
 * It then polls each frame until Complete supplies a result or the timeout passes, falling back to
 * the constructor's result on timeout. Await lets other coroutines wait for the run to end and
 * read the same result.
 */
using System.Collections;
using System.Collections.Generic;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
  public class AdUnitProcess
  {
    readonly NLog.Log Log = NLog.Log.Logger<AdUnitProcess>();

    protected string id { get; private set; }

    public bool IsActive { get; private set; }

    /// <summary>
    /// The timeout is cut to whole seconds before subtracting; with a timeout of 5 and a timer of
    /// 1.5 this gives 3.5.
    /// </summary>
    public float SecondsUntilTimeout => (int) timeOutInSeconds - timer;

    OptionalResult<MediationResult> optionalResult;
    float timer;

    readonly MediationResult timeoutResult;
    readonly float timeout;

    protected virtual string processName { get; set; }

    protected virtual float timeOutInSeconds => timeout;

    public AdUnitProcess( string id, MediationResult timeoutResult, float timeout = 30f )
    {
      this.id = id;
      this.timeout = timeout;
      this.timeoutResult = timeoutResult;
    }

    public virtual IEnumerator<MediationResult> Execute()
    {
      return ExecuteAndAwaitResult()
      .ContinueWith( HandleResult );
    }

    public IEnumerator<MediationResult> Await()
    {
      return AwaitComplete()
      .ContinueWith( GetResult );
    }

    public void Complete( MediationResult result )
    {
      // The wait loop sees the stored result on its next frame and ends early.
      optionalResult = result;
      IsActive = false;
    }

    protected virtual void AdUnitCall() { }

    protected IEnumerator WaitForResultOrTimeout()
    {
      timer = 0f;
      while ( !optionalResult.HasValue && timer < timeOutInSeconds )
      {
        timer += UnityEngine.Time.deltaTime;
        yield return AwaitConstants.WaitForEndOfFrame;
      }
    }

    IEnumerator ExecuteAndAwaitResult()
    {
      IsActive = true;
      // Cleared before AdUnitCall so a result left from an earlier run cannot end this wait, while
      // one set during the call itself still counts.
      optionalResult = OptionalResult<MediationResult>.None;
      AdUnitCall();
      return WaitForResultOrTimeout();
    }

    MediationResult HandleResult()
    {
      if ( !optionalResult.HasValue )
      {
        IsActive = false;
        Log.Info( "{0} failed to receive callback {1} within timeout", id, processName );
      }

      return GetResult();
    }

    MediationResult GetResult()
    {
      return !optionalResult.HasValue ? timeoutResult : optionalResult.Value;
    }

    IEnumerator AwaitComplete()
    {
      while ( IsActive )
      {
        yield return new WaitForEndOfFrame();
      }
    }
  }
}
