/*
 * Forwards messages to Unity's Debug log only while the shared EnableLog flag is true; turning it
 * off silences logs, warnings and errors alike.
 */
using UnityEngine;

namespace LogSystem
{
    //日志开关
    public static class Logger
    {
        public static bool EnableLog = true;

        public static void Log(object message)
        {
            if (EnableLog) Debug.Log(message);
        }

        public static void LogWarning(object message)
        {
            if (EnableLog) Debug.LogWarning(message);
        }

        public static void LogError(object message)
        {
            if (EnableLog) Debug.LogError(message);
        }
    }
}
