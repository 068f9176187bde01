using Service = Alsanor.Services.ConfigServiceV2;

public class WebGLSbsConfigValidation : Service.ISbsConfigValidation
{
    public bool VerifySBSResponse(string body, string signature, string signatureAlgo, string publicKey)
    {
        return Service.SbsConfigValidation.singleton.VerifySBSResponse(body, signature, signatureAlgo, publicKey);
    }
}
