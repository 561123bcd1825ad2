using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PMod.Tests {
  /// <summary>
  /// The game's part in a test: its GlobalWork, and the log files that a dump writes.
  /// </summary>
  static class Game {
    public static GlobalWork NewWork() => new GameObject("Game").AddComponent<GlobalWork>();

    public static string[] Rows(string log, Action dump) {
      File.Delete(log);
      dump();
      return File.ReadAllLines(log);
    }
  }
}
