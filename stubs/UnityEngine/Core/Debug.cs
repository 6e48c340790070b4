// Stand-in for UnityEngine.Debug (Unity engine): log messages to the console (standard output).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly object Gate = new object();

        public static void Log(object message)
        {
            Write("", message);
        }

        public static void LogWarning(object message)
        {
            // Unity keeps a warning's type apart from its text; this stub writes it as a prefix
            // instead.
            Write("[Warning] ", message);
        }

        public static void LogError(object message)
        {
            Write("[Error] ", message);
        }

        private static void Write(string prefix, object message)
        {
            // An exception is shown as Unity's console line shows it: its type, message and where it was thrown.
            string text = message is Exception exception
                ? $"{exception.GetType().FullName}: {exception.Message}{Environment.NewLine}{exception.StackTrace?.Split(Environment.NewLine)[0]}"
                : message == null ? "Null" : message.ToString();
            lock (Gate)
            {
                Console.Out.WriteLine(prefix + text);
            }
        }
    }
}
