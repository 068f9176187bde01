/*
 * Validates a purchase receipt with tracking data and answers through one of two callbacks: one
 * takes a PaymentValidationResult, the other an Exception.
 */
using System;
using System.Collections.Generic;
using Alsanor.Services.Payment;

namespace Alsanor.Adv5.Services
{
    public interface IPaymentValidationService
    {
        void Validate(
            string receipt,
            Dictionary<string, object> trackingDict,
            Action<PaymentValidationResult> onValidationComplete,
            Action<Exception> onValidationFailed);
    }
}
