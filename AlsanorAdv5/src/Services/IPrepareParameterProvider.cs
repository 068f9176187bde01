/*
 * A disposable tracking parameter provider that can also be given data through Prepare.
 */
using System;
using System.Collections.Generic;
using Alsanor.Services.Tracking.Parameters;

namespace Alsanor.Adv5.Services
{
    public interface IPrepareParameterProvider : IParameterProvider, IDisposable
    {
        void Prepare(Dictionary<string, object> data);
    }
}
