using Service = Alsanor.Services.ConfigServiceV2;

public class WebGLSbsConfigMergeStrategy : Service.ISbsConfigMergeStrategy
{
    public string Merge(string currentJson, string fetchedJson)
    {
        return fetchedJson;
    }
}
