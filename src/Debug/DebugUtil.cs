/*
 * Appends text to log files, opening and closing the file on every write so each call's output is
 * on disk before it returns; the other debug tools send their output through these helpers.
 */
using System.IO;
using System;

namespace PMod.Debug {
  static class DebugUtil {
    public static string DEBUG_LOG_PATH = "debug.log";

    public static void Log(string filePath, string str) {
      // The true argument opens the file in append mode and creates it if it does not exist.
      var writer = new StreamWriter(filePath, true);
      writer.Write(str);
      writer.Close();
    }

    public static void TempDebugLog(string line) => 
      DebugUtil.Log(
        DEBUG_LOG_PATH,
        line + "\n"
      );

    public static void DebugLog(string line) => DebugUtil.Log(
        DEBUG_LOG_PATH,
        line + "\n"
      );

    /// <summary>
    /// One line of the record's fields joined by tabs.
    /// </summary>
    public static void AppendRecord(string filePath, object[] record) => DebugUtil.Log(
        filePath,
        string.Join("\t", record) + "\n"
      );

    public static void TempExceptionLog(Action f) {
      try {
        f.Invoke();
      } catch (System.Exception e) {
        TempDebugLog(e.ToString() + "\n");
      }
    }
  }
}
