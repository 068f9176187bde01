/*
 * Validates an App Store purchase receipt through PaymentValidation and reports the outcome
 * through callbacks. Validate unpacks the wrapper JSON into AppStoreReceipt and records the
 * transaction id for tracking. It then runs the validation as a coroutine, whose result goes to
 * onValidationComplete and whose error goes to onValidationFailed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;
using Alsanor.Services;
using Alsanor.Services.Payment;
using static Alsanor.Services.SBS;
using Newtonsoft.Json;
using NLog;

namespace Alsanor.Adv5.Services
{
	public class AppStoreReceipt
	{
		//TransactionID
		[JsonProperty("TransactionID")]
		public string TransactionId;

		//Receipt for validation
		[JsonProperty("Payload")]
		public string ReceiptInBase64;
	}

	public class AppStorePaymentValidationService : IPaymentValidationService
	{
		public AppStorePaymentValidationService()
		{
		}

		public void Validate(
			string receipt,
			Dictionary<string, object> trackingDict,
			Action<PaymentValidationResult> onValidationComplete,
			Action<Exception> onValidationFailed)
		{
			var appReceipt = JSON.Deserialize<AppStoreReceipt>(receipt);
			// Dictionary.Add throws if trackingDict already holds the order id key, so callers
			// must pass a dictionary without it.
			trackingDict.Add(TrackingKeys.Payment.OrderId, appReceipt.TransactionId);

			var bundleId = Application.identifier;
			var validation = PaymentValidation.ValidateAppStoreReceipt(appReceipt.ReceiptInBase64,
				trackingDict,
				appReceipt.TransactionId,
				bundleId);

			var task = validation.OnComplete(
				result =>
				{
					onValidationComplete(result);
				});

			// Starting the coroutine is what drives the validation; errors caught from the task go
			// to onValidationFailed.
			Coroutines.Coroutines.Start(task.Catch(error =>
			{
				onValidationFailed(error);
			}));
		}
	}
}
