/*
 * On WebGL, Init does nothing and association reports success at once without any network call.
 */
using System;
using System.Collections.Generic;
using Alsanor.Coroutines;
using Alsanor.Services.Identity;

namespace Alsanor.Adv5.Services
{
public class WebGLIdentityService : IIdentityService
{
        public void Init()
        {
        }

        public IEnumerator<IdentityResult> AssociateWithFacebook(Func<string, string, IEnumerator<string>> mergeHandler)
        {
                // Wraps the single result in an enumerator so callers iterate it like the mobile
                // coroutine.
                return Coroutines.Coroutines.Yield(IdentityResult.AssociationSuccess);
        }
}
}
