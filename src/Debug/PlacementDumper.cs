/*
 * Logs one tab-separated row per slot of the shared prop list to placement-dump.log. Each row
 * holds the slot index, the current mission and 22 integers fetched one field at a time from the
 * native placement call.
 */
using System;
using System.Collections.Generic;

namespace PMod.Debug {
  class PlacementDumper : SingletonMonoBehaviour<PlacementDumper> {
    const string OUT_PATH = "placement-dump.log";
    const int INT_FIELDS = 22;
    private GlobalWork gWork = SingletonMonoBehaviour<GlobalWork>.Instance;

    public int[] DumpInts(int monoControlIndex) {
      var ints = new int[INT_FIELDS];
      for (int j = 0; j < INT_FIELDS; j++) {
        ints[j] = PMod.Simulation.SimulationNativeMethods.MonoGetPlacementData(
          monoControlIndex,
          j
        );
      }
      return ints;
    }

    public void LogPlacementData() {
      // The record array is reused across rows; each row is written out before the next one
      // overwrites it.
      var record = new object[2 + INT_FIELDS];
      for (int i = 0; i < gWork.listProp.Length; i++) {
        record[0] = i;
        record[1] = gWork.playMission;
        DumpInts(i).CopyTo(record, 2);
        DebugUtil.AppendRecord(OUT_PATH, record);
      }
    }
  }
}
