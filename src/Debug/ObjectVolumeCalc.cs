/*
 * Dumps per-prop numbers to tab-separated logs. LogPenalties reads one block of process memory
 * holding MAX_PROP_IDX fixed-width entries and logs a float from each. CollectLoadedPropVolumes
 * gathers volumes from the loaded props into a dictionary keyed by name index, and
 * LogCollectedVolumes then writes a row for every index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using PMod.Simulation;

namespace PMod.Debug {
  // tool for getting internal prop volume values
  internal class ObjectVolumeCalc : SingletonMonoBehaviour<ObjectVolumeCalc> {
    private GlobalWork gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
    private EventBus eventBus = SingletonMonoBehaviour<EventBus>.Instance;
    private SimulationMemory simMemory =
      SingletonMonoBehaviour<SimulationMemory>.Instance;

    private const int MAX_PROP_IDX = 1718;
    private const int STRUCT_WIDTH = 48;
    private SimulationValue name_props_0x30 = new SimulationValue{
      offset = 0x8A858 + 0x30,
      bytes  = MAX_PROP_IDX * STRUCT_WIDTH
    };

    public void LogPenalties() {
      var buffer = simMemory.Read(name_props_0x30);
      for (int i = 0; i < MAX_PROP_IDX; i++) {
        int offset = i * STRUCT_WIDTH;
        // Entries are STRUCT_WIDTH bytes apart and the float sits 4 bytes into each, so entry 2 is
        // read at byte 100.
        float penalty = BitConverter.ToSingle(buffer, offset + 0x4);
        LogPenalty(i, penalty);
      }
    }

    private void LogPenalty(int nameIndex, float penalty) => DebugUtil.AppendRecord(
      "volume-penalties.log",
      new object[]{
        nameIndex,
        penalty
      }
    );
    
    /// <summary>
    /// Created by the first CollectLoadedPropVolumes call, which must run before
    /// LogCollectedVolumes; it persists across calls, so it can gather volumes from several loads.
    /// </summary>
    private Dictionary<int, float> collectedVolumes;

    public void CollectLoadedPropVolumes() {
      DebugUtil.DebugLog("start");
      if (collectedVolumes == null) {
        collectedVolumes = new Dictionary<int, float>();
      }
      DebugUtil.DebugLog("??? " + gWork.listProp);
      foreach (var prop in gWork.listProp) {
        if (prop == null) continue;
        DebugUtil.DebugLog(
          string.Format(
            "prop={0}, idx={1}, vol={2}",
            prop,
            prop.u16MonoNameIdx,
            prop.f32Volume
          )
        );
        // A later prop with the same name index overwrites the earlier volume.
        collectedVolumes[prop.u16MonoNameIdx] = prop.f32Volume;
      }
    }

    public void LogCollectedVolumes() {
      for (
        int i = 0;
        i < MAX_PROP_IDX;
        i++
      ) {
        // Indices that were never collected are written as ???, and the rest with ten decimal
        // places.
        var vol = collectedVolumes.ContainsKey(i)
          ? collectedVolumes[i].ToString("F10")
          : "???";
        DebugUtil.AppendRecord(
          "collected-volumes.log",
          new object[]{
            i,
            vol,
          }
        );
      }
    }

  }
}
