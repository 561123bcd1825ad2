namespace PMod.Simulation {
  /// <summary>
  /// A value's place in the native simulation memory.
  /// </summary>
  public struct SimulationValue {
    public int offset;
    public int bytes;
  }

  public static class SimulationValues {
    /// <summary>
    /// 4000 control-prop records of 0xBD0 (48 * 63) bytes. The offset is this mod's choice, clear
    /// of the name-props table at 0x8A858.
    /// </summary>
    public static readonly SimulationValue CONTROL_PROPS_0XBD0 = new SimulationValue{
      offset = 0x100000,
      bytes  = 4000 * 0xBD0
    };
  }
}
