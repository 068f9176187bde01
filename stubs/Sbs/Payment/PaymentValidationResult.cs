// Stands in for the SBS payment SDK's PaymentValidationResult (Alsanor.Services.Payment).
namespace Alsanor.Services.Payment
{
    public enum PaymentValidationResult
    {
        Success,
        Invalid
    }
}
