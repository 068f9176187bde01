using System.Collections.Generic;
using SbsStorage = Alsanor.Core.Storage.ISbsStorage;
using SbsRichData = Alsanor.Core.Data.SbsRichData;

public class WebGLSbsConfigStorage : SbsStorage
{
    private readonly Dictionary<string, SbsRichData> responses = new Dictionary<string, SbsRichData>();

    public SbsRichData Load(string name)
    {
        responses.TryGetValue(name, out var data);
        return data;
    }

    public void Save(string name, string contents, int formatVersion)
    {
        Save(name, new SbsRichData(contents, formatVersion));
    }

    public void Save(string name, SbsRichData data)
    {
        responses[name] = data;
    }

    public void Delete(string name)
    {
        responses.Remove(name);
    }

    public bool Exists(string name)
    {
        return responses.ContainsKey(name);
    }
}
