using System.Collections;
using System.Collections.Generic;
using Alsanor.UnityFramework.AdminTool;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The admin tool where no admin tool server is reachable: there are never commands pending,
    /// so the start goes on without applying or reporting any.
    /// </summary>
    public class NullAdminToolService : IAdminToolService
    {
        readonly NLog.Log Log = NLog.Log.Logger<NullAdminToolService>();

        public IEnumerator<List<AdminToolCommand>> LoadCommands()
        {
            return Coroutines.Coroutines.Yield(new List<AdminToolCommand>());
        }

        public IEnumerator CompleteCommands(List<AdminToolCommand> commands)
        {
            Log.Debug("{0} admin tool commands completed", commands.Count);
            yield break;
        }
    }
}
