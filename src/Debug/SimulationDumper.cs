/*
 * Logs one value per control prop entry. It reads the whole control-props block, takes each
 * entry's 16-bit id and name, and prints the given field at that entry's address.
 */
using System;

using PMod.Simulation;

namespace PMod {
  namespace Debug {
    class SimulationDumper : SingletonMonoBehaviour<SimulationDumper> {
      private SimulationMemory simulationMemory =
        SingletonMonoBehaviour<SimulationMemory>.Instance;

      public void LogEachControlPropOffset(SimulationValue field) {
        field.offset += SimulationValues.CONTROL_PROPS_0XBD0.offset;
        var buffer = simulationMemory.Read(
          SimulationValues.CONTROL_PROPS_0XBD0
        );
        for (int i = 0; i < 4000; i++) {
          // Entries are 48 * 63 = 3024 bytes apart, so entry 2's id is read at byte 6050.
          int offset = i * 48 * 63;
          int val = BitConverter.ToInt16(buffer, offset + 0x2);
          DebugUtil.AppendRecord(
            "control-props.log",
            new object[]{
              i,
              val,
              PModStrings.GetLocalPropUniqueName(val),
              simulationMemory.Print(field)
            }
          );
          field.offset += 48 * 63;
        }
      }
    }
  }
}
