using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PMod.Tests {
  /// <summary>
  /// The game's part in a test: its GlobalWork, its memory and the log files it reads back.
  /// </summary>
  static class Game {
    public static GlobalWork NewWork() => new GameObject("Game").AddComponent<GlobalWork>();

    public static void WriteMemory(int offset, byte[] bytes) =>
      NativeSimulation.WriteMemory(offset, bytes, bytes.Length);

    public static string[] Rows(string log, Action dump) {
      File.Delete(log);
      dump();
      return File.ReadAllLines(log);
    }
  }
}
