// Stand-in for the Unity engine's Social: its local user is the Play Games sign-in stand-in.
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static LocalUser localUser = new LocalUser();
    }
}
