// Stand-in for the Play Games sign-in: signed in after Authenticate when PLAYGAMES_USER names a user, never otherwise; it can sign out.
using System;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated;
        public string userName;

        public void Authenticate(Action<bool> callback)
        {
            userName = Environment.GetEnvironmentVariable("PLAYGAMES_USER");
            authenticated = !string.IsNullOrEmpty(userName);
            callback(authenticated);
        }

        public void SignOut()
        {
            authenticated = false;
            userName = null;
        }
    }
}
