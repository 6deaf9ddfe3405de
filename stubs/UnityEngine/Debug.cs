// Stand-in for the Unity engine's Debug: prints "log: ..." and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + message);
            Application.logMessageReceived?.Invoke(message.ToString(), string.Empty, LogType.Log);
        }
    }
}
