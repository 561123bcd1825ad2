// Stand-in for the game's side of its native simulation library (simulation.c): the setters
// through which the example and the tests play the game.
using System.Runtime.InteropServices;

public static class NativeSimulation {
  const string LIBRARY = "simulation";

  [DllImport(LIBRARY)]
  public static extern void SetSpeed(int player, float x, float y, float z);

  [DllImport(LIBRARY)]
  public static extern void SetKatamariMatrix(int player, float[] matrix);

  [DllImport(LIBRARY)]
  public static extern void SetPlacementData(int monoControlIndex, int field, int value);

  [DllImport(LIBRARY)]
  private static extern void WriteMemory(int offset, byte[] bytes, int count);

  public static void WriteMemory(int offset, byte[] bytes) =>
    WriteMemory(offset, bytes, bytes.Length);
}
