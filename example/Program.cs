/*
 * Plays one short session without the game: it fills GlobalWork and native simulation memory,
 * starts the mod, sends five frames of stick and tick events, prints the DebugValues readings,
 * then runs the five dumps and echoes the first four lines of each log. The setup must come before
 * PModMain.Init, since the mod's singletons capture GlobalWork.Instance as they are built.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

using PMod.Debug;
using PMod.Simulation;

namespace PMod.Example {
  /// <summary>
  /// Plays the game's part: sets its state, loads the mod, raises its events and runs each dump.
  /// </summary>
  static class Program {
    static readonly string[] LOGS = {
      "object-data-dump.log",
      "placement-dump.log",
      "volume-penalties.log",
      "collected-volumes.log",
      "control-props.log"
    };

    static void Main() {
      // File.Delete does nothing for a file that doesn't exist, so a first run needs no logs, and
      // each log then holds only what this run writes.
      foreach (var log in LOGS) File.Delete(log);

      var gWork = new GameObject("Game").AddComponent<GlobalWork>();
      gWork.katamariDiameter[0] = 12.5F;
      gWork.katamariVolume[0] = 0.75F;
      gWork.playMission = 3;
      // Names sit at indices 0, 1 and 2; the props below point at 0 (thumbtack) and 2 (mikan), so
      // eraser has no loaded prop.
      gWork.monoName.list.Add(ObjectName("thumbtack", 0, "idle"));
      gWork.monoName.list.Add(ObjectName("eraser", 1, "idle", "bounce"));
      gWork.monoName.list.Add(ObjectName("mikan", 2, "roll"));
      // The collected-volumes log is keyed by name index, so in the format
      // CollectedVolumesShowEachIndexOrUnknown checks its rows read 0 with 0.1250000000, 1 with
      // ???, and 2 with 3.5000000000.
      gWork.listProp = new[]{
        new Prop{ u16MonoNameIdx = 0, f32Volume = 0.125F },
        new Prop{ u16MonoNameIdx = 2, f32Volume = 3.5F }
      };

      NativeSimulation.SetSpeed(0, 1F, 0F, 0.5F);
      NativeSimulation.SetKatamariMatrix(0, new float[]{ 1, 0, 0, 0, 1, 0, 0, 0, 1 });
      // Gives each of the 22 placement fields a distinct value, 100 * prop + field, so prop 1's
      // placement row reads 1, mission 3, then 100 through 121.
      for (int i = 0; i < gWork.listProp.Length; i++) {
        for (int field = 0; field < 22; field++) {
          NativeSimulation.SetPlacementData(i, field, 100 * i + field);
        }
      }
      // Penalty of name-props record 1, then prop id 2 and field bytes 0x10..0x13 of control-prop 0.
      NativeSimulation.WriteMemory(0x8A858 + 0x30 + 48 + 4, BitConverter.GetBytes(0.25F));
      int controlProps = SimulationValues.CONTROL_PROPS_0XBD0.offset;
      // A short at byte 2 of a control-prop record holds the prop id; 2 names mikan, so the
      // control-prop dump's first row reads 0, 2, mikan, CA-FE-00-01.
      NativeSimulation.WriteMemory(controlProps + 2, BitConverter.GetBytes((short)2));
      NativeSimulation.WriteMemory(controlProps + 0x10, new byte[]{ 0xCA, 0xFE, 0x00, 0x01 });

      PModMain.Init();
      var eventBus = SingletonMonoBehaviour<EventBus>.Instance;
      var debugValues = SingletonMonoBehaviour<DebugValues>.Instance;
      // Positions run x = 2 to 6; PModGameplay took (0, 0, 0) as its last position in Init, so
      // frame 0's observed velocity is (2, 1, 0) and each later one (1, 0, 0).
      for (int frame = 0; frame < 5; frame++) {
        gWork.katamariPosition = new Vector3(2 + frame, 1, 0);
        eventBus.Emit(
          GAME_INPUT_EVENT.GAME_SET_STICK_STATE,
          new AnalogInput(0F, 1F, 0F, 1F, false, false, false, false)
        );
        eventBus.Emit(VOID_EVENT.GAME_PHYSICS_TICK);
        // Called after frame 0's tick, so the target is (2, 1, 0) and every later frame moves 1
        // unit farther from it along x.
        if (frame == 0) debugValues.TargetCurrentPosition();
      }

      var input = debugValues.GetAnalogInput();
      Console.WriteLine("diameter (cm)\t" + debugValues.GetDiamCm());
      Console.WriteLine("volume\t" + debugValues.GetVolume());
      Console.WriteLine("position\t" + debugValues.GetPosition());
      Console.WriteLine("internal velocity\t" + debugValues.GetVelocity());
      Console.WriteLine("observed velocity\t" + debugValues.GetObservedVelocity());
      Console.WriteLine("matrix\t" + string.Join(" ", debugValues.GetKatamariMatrix()));
      Console.WriteLine("left stick\t" + input.lsX + ", " + input.lsY);
      Console.WriteLine("target\t" + debugValues.GetTargetPosition());
      Console.WriteLine("speed towards target\t" + debugValues.GetSpeedTowardsTarget());
      Console.WriteLine("avg speed towards target\t" + debugValues.GetAvgSpeedTowardsTarget());

      SingletonMonoBehaviour<ObjectDataDumper>.Instance.Dump();
      SingletonMonoBehaviour<PlacementDumper>.Instance.LogPlacementData();
      var volumeCalc = SingletonMonoBehaviour<ObjectVolumeCalc>.Instance;
      // Record 1's penalty was written as 0.25 above, so that row reads 1 and 0.25.
      volumeCalc.LogPenalties();
      volumeCalc.CollectLoadedPropVolumes();
      volumeCalc.LogCollectedVolumes();
      // Dumps bytes 0x10..0x13 of each control-prop record, where record 0 got CA FE 00 01.
      SingletonMonoBehaviour<SimulationDumper>.Instance.LogEachControlPropOffset(
        new SimulationValue{ offset = 0x10, bytes = 4 }
      );
      foreach (var log in LOGS) {
        Console.WriteLine("== " + log);
        // File.ReadLines reads lazily, so Take(4) stops early even on the 4000-row control-prop
        // log.
        foreach (var line in File.ReadLines(log).Take(4)) Console.WriteLine(line);
      }
    }

    static MonoNameParam ObjectName(string monoId, int rare, params string[] animNames) =>
      new MonoNameParam{
        MONO_ID = monoId,
        TEXT_ID1 = monoId + "_name",
        TEXT_ID2 = monoId + "_text",
        CATEGORY_ID = "stationery",
        SIZE = "2cm",
        SPOT_ID = "desk",
        RARE = rare,
        UNIT_ID = "1",
        ANIM_NAME = animNames,
        SIZE_ID = "S"
      };
  }
}
