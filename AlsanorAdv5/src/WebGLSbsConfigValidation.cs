using Service = Alsanor.Services.ConfigServiceV2;

public class WebGLSbsConfigValidation : Service.ISbsConfigValidation
{
    private readonly NLog.Log Log = NLog.Log.Logger<WebGLSbsConfigValidation>();

    public bool VerifySBSResponse(string body, string signature, string signatureAlgo, string publicKey)
    {
        return Service.SbsConfigValidation.singleton.VerifySBSResponse(body, signature, signatureAlgo, publicKey);
    }
}
