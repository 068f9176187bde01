/*
 * Identity linking: AssociateWithFacebook yields an IdentityResult and takes a merge handler that
 * maps two strings to an iterator yielding a string.
 */
using System;
using System.Collections.Generic;
using Alsanor.Services.Identity;

namespace Alsanor.Adv5.Services
{
    public interface IIdentityService
    {
        void Init();

        IEnumerator<IdentityResult> AssociateWithFacebook(Func<string, string, IEnumerator<string>> mergeHandler);
    }
}
