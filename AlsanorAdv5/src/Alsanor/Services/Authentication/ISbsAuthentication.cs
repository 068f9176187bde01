/*
 * Authenticates through a bool enumerator with a timeout, logs out, updates the user id, reports
 * whether the user is authenticated, and supplies a UserContext for the current user or a given
 * user id.
 */
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Services.Authentication
{
    public interface ISbsAuthentication 
    {
        IEnumerator<bool> Authenticate(int timeout);
		void Logout();
        void UpdateUserId(string userId);
        bool IsAuthenticated();
        UserContext GetUserContext ();
        UserContext GetUserContextForUserId(string userId);
    }
}
