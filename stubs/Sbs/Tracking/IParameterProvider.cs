// Stands in for the SBS tracking SDK's IParameterProvider (Alsanor.Services.Tracking.Parameters).
using System.Collections.Generic;

namespace Alsanor.Services.Tracking.Parameters
{
    /// <summary>Adds its parameters to the data of every tracked event.</summary>
    public interface IParameterProvider
    {
        void AddParametersTo(Dictionary<string, object> data);
    }
}
