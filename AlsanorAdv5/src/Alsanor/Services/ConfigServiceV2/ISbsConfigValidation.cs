/*
 * Checks a response body against a signature, using the named algorithm and a public key.
 */
namespace Alsanor.Services.ConfigServiceV2
{
    public interface ISbsConfigValidation
    {
		bool VerifySBSResponse(string body, string signature, string signatureAlgo, string publicKey);
    }
}
