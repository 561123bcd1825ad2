using System.IO;
using System;

namespace PMod.Debug {
  /// <summary>
  /// Each call opens the file in append mode and closes it again, so the file is never held open
  /// between writes.
  /// </summary>
  static class Logger {
    public static string DEBUG_LOG_PATH = "debug.log";

    public static void Log(string filePath, string str) {
      var writer = new StreamWriter(filePath, true);
      writer.Write(str);
      writer.Close();
    }

    public static void TempDebugLog(string line) => 
      Logger.Log(
        DEBUG_LOG_PATH,
        line + "\n"
      );

    public static void DebugLog(string line) => Logger.Log(
        DEBUG_LOG_PATH,
        line + "\n"
      );

    /// <summary>
    /// Runs f and writes any exception to the debug log instead of letting it propagate.
    /// </summary>
    public static void TempExceptionLog(Action f) {
      try {
        f.Invoke();
      } catch (System.Exception e) {
        // The extra newline plus the one TempDebugLog adds leaves a blank line after each
        // exception.
        TempDebugLog(e.ToString() + "\n");
      }
    }
  }
}
