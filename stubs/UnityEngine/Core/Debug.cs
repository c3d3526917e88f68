// Stand-in for UnityEngine (the Unity engine): Debug, prints the log and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Emit(exception.GetType().Name + ": " + exception.Message, exception.ToString(), LogType.Exception);
        }

        private static void Write(object message, LogType type)
        {
            // The stack trace is .NET's own text, skipping Write and its Debug caller, not in
            // Unity's format.
            Emit(message == null ? "Null" : message.ToString(), new System.Diagnostics.StackTrace(2, false).ToString(), type);
        }

        private static void Emit(string condition, string stackTrace, LogType type)
        {
            Console.WriteLine(type == LogType.Exception ? "[Exception] " + stackTrace : "[" + type + "] " + condition);
            Application.RaiseLog(condition, stackTrace, type);
        }
    }
}
