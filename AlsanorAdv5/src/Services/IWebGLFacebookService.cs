/*
 * Adds Graph API payment calls to IFacebookService: fetch products, fetch pending purchases and
 * consume a payment by transaction id, each yielding an IGraphResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

namespace Alsanor.Adv5.Services
{
    public interface IWebGLFacebookService : IFacebookService, IDisposable
    {
        IEnumerator<IGraphResult> FetchProducts();

        IEnumerator<IGraphResult> FetchPendingPurchases();

        IEnumerator<IGraphResult> ConsumePayment(string transactionId);
    }
}
