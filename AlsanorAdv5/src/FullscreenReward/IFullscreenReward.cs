/*
 * A disposable full-screen reward: Init gets its view, controller and gift box asset, and
 * ShowAndAwait runs as a coroutine.
 */
using System;
using System.Collections;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.FullscreenReward
{
    public interface IFullscreenReward : IDisposable
    {
        void Init(FullscreenRewardRoot view, RewardController rewardController, int giftBoxAsset);

        IEnumerator ShowAndAwait();
    }
}
