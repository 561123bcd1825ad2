/*
 * Declares the native entry points the mod reads: the memory block, a player's speed, the
 * katamari's 3x3 matrix as nine out floats, and one placement int per control index and field.
 */
using System;
using System.Runtime.InteropServices;

namespace PMod.Simulation {
  /// <summary>
  /// Imports of the game's native simulation library.
  /// </summary>
  internal static class SimulationNativeMethods {
    /// <summary>
    /// DllImport resolves this name by platform convention, such as simulation.dll on Windows.
    /// </summary>
    const string LIBRARY = "simulation";

    [DllImport(LIBRARY)]
    public static extern IntPtr GetSimulationMemory();

    [DllImport(LIBRARY)]
    public static extern void GetSpeed(int player, out float x, out float y, out float z);

    [DllImport(LIBRARY)]
    public static extern void GetKatamariMatrix(
      int player,
      out float m0,
      out float m1,
      out float m2,
      out float m3,
      out float m4,
      out float m5,
      out float m6,
      out float m7,
      out float m8
    );

    [DllImport(LIBRARY)]
    public static extern int MonoGetPlacementData(int monoControlIndex, int field);
  }
}
