/*
 * Fills the base WebGL fields of each payload it is given, using the page parameters parsed by the
 * base class and the injected client config.
 */
using NLog;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Foundation.Json;
using Alsanor.Services.Tracking.Parameters;

namespace Alsanor.Adv5.Services
{
    public class WebGLDefaultParameterProvider : WebGLParameterProvider
    {
        public WebGLDefaultParameterProvider() { }

        [Inject]
        public ClientConfigService ClientConfigService { private get; set; }

        public override void AddParametersTo(Dictionary<string, object> data)
        {
            // "mid" and "s" both carry the Facebook ID, while "pt" and "age" are sent as a fixed
            // -1.
            data["mid"] = parameters.FacebookId;
            data["s"] = parameters.FacebookId;
            data["sid"] = parameters.SessionId;
            data["pt"] = -1;
            data["age"] = -1;
            data["version"] = ClientConfigService.LocalVersion.ToString();
            data["bvn"] = ClientConfigService.BuildNumber.ToString();
        }
    }
}
