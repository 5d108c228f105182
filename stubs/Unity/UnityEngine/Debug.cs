// Stand-in for the engine's UnityEngine.Debug: writes to the console and keeps each message so the
// host can read what was logged.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
  public static class Debug
  {
    private static readonly List<string> Messages = new();

    /// <summary>Host side: every message logged so far, prefixed with its level.</summary>
    public static IReadOnlyList<string> Logged => Messages;

    public static void Log(object message) => Write("Log", message);

    public static void LogWarning(object message) => Write("Warning", message);

    public static void LogError(object message) => Write("Error", message);

    public static void LogException(Exception exception) => Write("Exception", exception);

    /// <summary>Runs engine-called code as the engine does: an exception it throws is logged, not passed on.</summary>
    internal static void LogExceptionsOf(Action action)
    {
      try
      {
        action();
      }
      catch (Exception e)
      {
        LogException(e is TargetInvocationException { InnerException: not null } ? e.InnerException : e);
      }
    }

    private static void Write(string level, object message)
    {
      string text = level + ": " + message;
      lock (Messages)
        Messages.Add(text);
      (level == "Log" ? Console.Out : Console.Error).WriteLine(text);
    }
  }
}
