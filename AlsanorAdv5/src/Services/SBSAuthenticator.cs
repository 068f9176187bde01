/*
 * Signs the user in with SBS and passes the resulting ids to error analytics and tracking.
 * Authenticate initialises SBS for the current environment's game id, then builds a coroutine
 * chain. The first attempt runs with a short timeout, and a networking failure triggers exactly
 * one retry with a longer timeout. Any failure that reaches the second Catch is wrapped in a
 * custom exception. A successful result is then handed to Validate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Core.Exceptions.Network;
using Alsanor.Services;
using Alsanor.Services.Authentication;

namespace Alsanor.Adv5.Services
{
	public class SBSAuthenticator : IAuthenticator
	{
		private readonly Log Log = Log.Logger<SBSAuthenticator>();

		[Inject]
		public IErrorAnalyticsService ErrorAnalyticsService { protected get; set; }

		[Inject]
		public ITrackingService TrackingService { protected get; set; }

		public virtual IEnumerator Authenticate()
		{
			ErrorAnalyticsService.AddBreadcrumb("authenticate");
			SBS.Init(AppEnvironment.GetCurrent().SBSGameId);

			// The first attempt uses 5 and the single retry uses 10.
			const int firstTimeout = 5, secondTimeout = 10;

			return AttemptAuthentication(firstTimeout)
				.Catch(exception => CatchAndRetry(exception, "2/2", secondTimeout))
				.Catch(exception => HandleException(exception))
				.ContinueWith((bool result) => Validate(result));
		}

		/// <summary>
		/// A false result throws. A true one reads the SBS user context and updates analytics and
		/// tracking, in that order.
		/// </summary>
		protected void Validate(bool result)
		{
			if (!result)
			{
				throw new Exception("Could not authenticate SBS user");
			}

			var userContext = SBS.Authentication.GetUserContext();
			UpdateErrorAnalytics(userContext);
			UpdateTracking(userContext);
		}

		private IEnumerator<bool> AttemptAuthentication(int timeout)
		{
			return SBS.Authentication.Authenticate(timeout);
		}

		void UpdateErrorAnalytics(UserContext userContext)
		{
			ErrorAnalyticsService.UpdateUserInfo(userContext.device_id, userContext.user_id);
		}

		void UpdateTracking(UserContext userContext)
		{
			TrackingService.UpdateUserInfo(userContext.user_id);
		}

		IEnumerator<bool> CatchAndRetry(Exception exception, string retryCount, int timeout)
		{
			// Only a networking request failure is retried; any other exception is rethrown
			// unchanged so the next Catch wraps it.
			if (exception is SbsNetworkingRequestFailedException)
			{
				string msg = String.Format("timeout while authenticating, retry {0}", retryCount);
				Log.Debug(msg);
				ErrorAnalyticsService.AddBreadcrumb(msg);
				return AttemptAuthentication(timeout);
			}

			throw exception;
		}

		IEnumerator<bool> HandleException(Exception exception)
		{
			// A networking failure becomes CustomNetworkException and anything else becomes
			// CustomException, so callers can distinguish connectivity problems.
			if (exception is SbsNetworkingRequestFailedException)
			{
				throw new CustomNetworkException(exception);
			}

			throw new CustomException(exception);
		}
	}
}
