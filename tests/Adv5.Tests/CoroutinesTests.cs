using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    // The maker's coroutine library (Alsanor.Coroutines) on the engine stand-in's frame loop, through the
    // game's own callers: AdUnitProcess (a ContinueWith chain waiting for an ad network's answer) and
    // ActiveGameObjectCancellationToken.
    public class CoroutinesTests : TestGame
    {
        public CoroutinesTests() : base(bind: false)
        {
        }

        // An ad unit whose network fails while the game waits for its answer.
        class FailingAdUnitProcess : AdUnitProcess
        {
            int checks;

            public FailingAdUnitProcess() : base("unit", MediationResult.RequestTimedOut) { }

            protected override float timeOutInSeconds
            {
                get
                {
                    if (++checks > 2) throw new InvalidOperationException("ad network unreachable");
                    return 30f;
                }
            }
        }

        [Fact]
        public void TheGamesChainPassesTheNetworksAnswerAlong()
        {
            var process = new AdUnitProcess("unit", MediationResult.RequestTimedOut);

            Future<MediationResult> future = process.Execute().Start();
            Engine.RunFrames(3);
            Assert.False(future.IsCompleted);
            Assert.True(process.IsActive);

            process.Complete(MediationResult.RequestFilled);
            Assert.True(Engine.RunUntil(() => future.IsCompleted, 5));
            Assert.True(future.IsSucceeded);
            Assert.Same(MediationResult.RequestFilled, future.Value);

            // The next link of a chain gets that result.
            MediationResult handedOn = null;
            process.Await().ContinueWith(result => { handedOn = result; }).Start();
            Assert.True(Engine.RunUntil(() => handedOn != null, 5));
            Assert.Same(MediationResult.RequestFilled, handedOn);
        }

        [Fact]
        public void WithoutAnAnswerTheChainEndsWithTheTimeoutResultAfterItsTime()
        {
            var process = new AdUnitProcess("unit", MediationResult.RequestTimedOut, 1f);

            var future = process.Execute().Start();
            Engine.RunFrames(20);
            Assert.False(future.IsCompleted);

            Assert.True(Engine.RunUntil(() => future.IsCompleted, 30));
            Assert.Same(MediationResult.RequestTimedOut, future.Value);
            Assert.False(process.IsActive);
            Assert.True(Time.time >= 1f);
        }

        [Fact]
        public void AnExceptionInTheChainSkipsTheRestAndReachesItsCatch()
        {
            Exception caught = null;
            var future = new FailingAdUnitProcess().Execute()
                .Catch(e => { caught = e; })
                .Start();

            Assert.True(Engine.RunUntil(() => future.IsCompleted, 5));
            Assert.True(future.IsSucceeded);
            Assert.IsType<InvalidOperationException>(caught);
            Assert.Equal("ad network unreachable", caught.Message);
            Assert.Null(future.Value);

            // A fallback value replaces the result; without a Catch the future fails with the exception.
            var fallback = new FailingAdUnitProcess().Execute().Catch(e => MediationResult.RequestFailed).Start();
            var failed = new FailingAdUnitProcess().Execute().Start();
            Engine.RunFrames(5);
            Assert.Same(MediationResult.RequestFailed, fallback.Value);
            Assert.True(failed.HasFailed);
            Assert.IsType<InvalidOperationException>(failed.Error);
        }

        [Fact]
        public void ACatchFurtherDownAChainGetsTheExceptionOfAnEarlierLink()
        {
            var steps = "";
            var future = Coroutines.Yield(2)
                .ContinueWith(n => n * 10)
                .ContinueWith(n => { steps += n; })
                .ContinueWith(() => new FailingAdUnitProcess().Execute())
                .ContinueWith(() => { steps += ",not reached"; })
                .Catch(e => { steps += "," + e.Message; })
                .ContinueWith(() => "done")
                .Start();

            Assert.True(Engine.RunUntil(() => future.IsCompleted, 10));
            Assert.Equal("20,ad network unreachable", steps);
            Assert.Equal("done", future.Value);
        }

        [Fact]
        public void StartAllAndAwaitWaitsForEveryProcessAndHandsOnAFailure()
        {
            var first = new AdUnitProcess("first", MediationResult.RequestTimedOut);
            var second = new AdUnitProcess("second", MediationResult.RequestTimedOut);
            var both = Coroutines.StartAllAndAwait(first.Execute(), second.Execute()).Start();

            first.Complete(MediationResult.RequestFilled);
            Engine.RunFrames(3);
            Assert.False(both.IsCompleted);
            second.Complete(MediationResult.RequestNoInventory);
            Assert.True(Engine.RunUntil(() => both.IsCompleted, 5));
            Assert.True(both.IsSucceeded);

            var waiting = new AdUnitProcess("waiting", MediationResult.RequestTimedOut);
            var failing = Coroutines.StartAllAndAwait(waiting.Execute(), new FailingAdUnitProcess().Execute()).Start();
            Assert.True(Engine.RunUntil(() => failing.IsCompleted, 10));
            Assert.IsType<InvalidOperationException>(failing.Error);
            float left = waiting.SecondsUntilTimeout;
            Engine.RunFrames(5);
            Assert.Equal(left, waiting.SecondsUntilTimeout);
        }

        [Fact]
        public void ACancelledFutureStops()
        {
            var process = new AdUnitProcess("unit", MediationResult.RequestTimedOut);
            var token = new CancellationToken();
            var future = process.Execute().Start(token);
            Engine.RunFrames(3);

            token.Cancel();
            Engine.RunFrames(1);
            Assert.True(future.IsCompleted);
            Assert.True(future.IsCanceled);
            float left = process.SecondsUntilTimeout;

            // The routine no longer runs: its timer stands still and a late answer is not taken.
            Engine.RunFrames(10);
            process.Complete(MediationResult.RequestFilled);
            Engine.RunFrames(2);
            Assert.Equal(left, process.SecondsUntilTimeout);
            Assert.Null(future.Value);
        }

        [Fact]
        public void AFutureBoundToAGameObjectStopsWhenTheObjectIsHidden()
        {
            var view = new GameObject("view");
            var process = new AdUnitProcess("unit", MediationResult.RequestTimedOut);
            var future = process.Execute().Start(new ActiveGameObjectCancellationToken(view));
            var disposed = process.Await().Start();
            Engine.RunFrames(2);

            view.SetActive(false);
            disposed.Dispose();
            Engine.RunFrames(1);
            Assert.True(future.IsCanceled);
            Assert.True(disposed.IsCanceled);
        }
    }
}
