/*
 * Keeps SBS data in an in-memory dictionary keyed by name and logs every call; nothing outlives
 * this object.
 */
using System.Collections.Generic;
using UnityEngine.Networking;
using Alsanor.Core.Data;
using Alsanor.Core.Storage;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    public class WebGLSbsStorage : ISbsStorage
    {
        readonly Dictionary<string, SbsRichData> responses = new Dictionary<string, SbsRichData>();

        public SbsRichData Load(string name)
        {
            Debug.Log("+++ storage load: " + name);
            SbsRichData fileContent = null;
            // A missing name leaves fileContent null, so Load returns null rather than throwing.
            responses.TryGetValue(name, out fileContent);
            return fileContent;
        }

        public void Save(string name, string contents, int formatVersion)
        {
            Debug.Log("+++ storage save: " + name);
            // Wraps the text and format version and delegates to the other overload, so both paths
            // store data the same way.
            Save(name, new SbsRichData(contents, formatVersion));
        }

        public void Save(string name, SbsRichData data)
        {
            Debug.Log("+++ storage save #2: " + name);
            // Indexer assignment replaces any earlier entry that has the same name.
            responses[name] = data;
        }

        public void Delete(string name)
        {
            Debug.Log("+++ storage delete: " + name);
            // Removing a name that is not present does nothing.
            responses.Remove(name);
        }

        public bool Exists(string name)
        {
            Debug.Log("+++ storage exists: " + name);
            return responses.ContainsKey(name);
        }
    }
}
