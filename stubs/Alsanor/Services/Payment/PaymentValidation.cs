// Stand-in for the maker's receipt validation service (Alsanor.Services.Payment): there is no server, so a receipt never validates unless a test sets PaymentValidation.testValidationResult.
using System.Collections.Generic;
using Promises;

namespace Alsanor.Services.Payment
{
    public enum PaymentValidationResult
    {
        Success,
        Failure,
        Error,
    }

    public static class PaymentValidation
    {
        // Test hook, never set by the game: the answer every validation gets.
        public static PaymentValidationResult testValidationResult = PaymentValidationResult.Failure;

        // Answers at once.
        public static Promise<PaymentValidationResult> ValidateGooglePlayReceiptAsync(string receiptInBase64, string signature,
            Dictionary<string, object> trackingData)
        {
            var deferred = new Deferred<PaymentValidationResult>();
            deferred.Fulfill(testValidationResult);
            return deferred.promise;
        }
    }
}
