/*
 * Routes Facebook account association through a FacebookIdentityService built on the shared
 * networking service. Init must run first, since the field stays null until then.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using Alsanor.Services.Identity;


namespace Alsanor.Adv5.Services
{
    public class MobileIdentityService : IIdentityService
    {
        FacebookIdentityService facebookIdentityService;

        public void Init()
        {
            facebookIdentityService = new FacebookIdentityService(Alsanor.Services.SBS.Networking);
        }

        public IEnumerator<IdentityResult> AssociateWithFacebook(Func<string, string, IEnumerator<string>> mergeHandler)
        {
            // Reads the Facebook SDK's current token directly, so a Facebook login must already
            // have produced a token or this dereference fails.
            return facebookIdentityService.AssociateWithFacebook(
                AccessToken.CurrentAccessToken.UserId,
                AccessToken.CurrentAccessToken.TokenString,
                mergeHandler,
                20);
        }
    }
}
