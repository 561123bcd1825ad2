/*
 * Checks each dump's log rows by setting GlobalWork fields or writing native memory, calling
 * PModMain.Init so the singletons bind to that state, then reading the log through Game.Rows,
 * which deletes it first. xUnit builds a new DumpTests per test, so the gWork initializer gives
 * each test a fresh GlobalWork before Init. The tests share static Instance fields and log paths,
 * which is why tests/Game.cs turns off parallel runs.
 */
using System;
using System.IO;
using Xunit;

using PMod.Debug;
using PMod.Simulation;

namespace PMod.Tests {
  public class DumpTests {
    private GlobalWork gWork = Game.NewWork();

    [Fact]
    public void ObjectDataDumpWritesHeaderThenRowPerEntry() {
      gWork.monoName.list.Add(new MonoNameParam{
        MONO_ID = "m0",
        RARE = 2,
        ANIM_NAME = new[]{ "walk", "run" },
        IGNORE_HOLE = true
      });
      gWork.monoName.list.Add(new MonoNameParam{ MONO_ID = "m1", ANIM_NAME = new string[0] });
      PModMain.Init();

      var rows = Game.Rows(
        "object-data-dump.log",
        SingletonMonoBehaviour<ObjectDataDumper>.Instance.Dump
      );

      Assert.Equal(3, rows.Length);
      Assert.Equal("MONO_ID", rows[0].Split('\t')[0]);
      Assert.Equal("ANIM_NAME", rows[0].Split('\t')[8]);
      // Null string fields print empty, ANIM_NAME joins with commas, and bools print as True or
      // False.
      Assert.Equal(
        new[]{ "m0", "", "", "", "", "", "2", "", "walk,run", "True", "", "False" },
        rows[1].Split('\t')
      );
      Assert.StartsWith("m1\t", rows[2]);
    }

    [Fact]
    public void PlacementDumpWritesIndexMissionAndNativeInts() {
      gWork.listProp = new Prop[2];
      gWork.playMission = 7;
      // Fields 0 and 21 appear at columns 2 and 23, after the index and mission.
      NativeSimulation.SetPlacementData(1, 0, 11);
      NativeSimulation.SetPlacementData(1, 21, 42);
      PModMain.Init();

      var rows = Game.Rows(
        "placement-dump.log",
        SingletonMonoBehaviour<PlacementDumper>.Instance.LogPlacementData
      );

      // One row per listProp entry, null entries included, with no header.
      Assert.Equal(2, rows.Length);
      var fields = rows[1].Split('\t');
      Assert.Equal(24, fields.Length);
      Assert.Equal(new[]{ "1", "7", "11" }, fields[0..3]);
      Assert.Equal("42", fields[23]);
    }

    [Fact]
    public void PenaltiesComeFromByteFourOfEachRecord() {
      int record = 0x8A858 + 0x30 + 5 * 48;
      // Byte 0 gets 9 so the check fails if the dump read the record's start instead of byte 4.
      NativeSimulation.WriteMemory(record, BitConverter.GetBytes(9F));
      NativeSimulation.WriteMemory(record + 4, BitConverter.GetBytes(1.5F));
      PModMain.Init();

      var rows = Game.Rows(
        "volume-penalties.log",
        SingletonMonoBehaviour<ObjectVolumeCalc>.Instance.LogPenalties
      );

      Assert.Equal(1718, rows.Length);
      Assert.Equal("5\t" + 1.5F, rows[5]);
    }

    [Fact]
    public void CollectedVolumesShowEachIndexOrUnknown() {
      gWork.listProp = new[]{ new Prop{ u16MonoNameIdx = 3, f32Volume = 0.5F }, null };
      PModMain.Init();
      var volumeCalc = SingletonMonoBehaviour<ObjectVolumeCalc>.Instance;
      volumeCalc.CollectLoadedPropVolumes();

      var rows = Game.Rows("collected-volumes.log", volumeCalc.LogCollectedVolumes);

      // The row count stays 1718 while listProp has two entries, so rows follow name indices, not
      // props.
      Assert.Equal(1718, rows.Length);
      Assert.Equal("0\t???", rows[0]);
      Assert.Equal("3\t" + 0.5F.ToString("F10"), rows[3]);
    }

    [Fact]
    public void ControlPropDumpWritesPropIdNameAndFieldBytes() {
      gWork.monoName.list.Add(new MonoNameParam{ MONO_ID = "m0" });
      gWork.monoName.list.Add(new MonoNameParam{ MONO_ID = "m1" });
      // Record 3 starts 3 * 0xBD0 bytes into the control-prop table; its id, 1, names m1.
      int record3 = SimulationValues.CONTROL_PROPS_0XBD0.offset + 3 * 0xBD0;
      NativeSimulation.WriteMemory(record3 + 2, BitConverter.GetBytes((short)1));
      NativeSimulation.WriteMemory(record3 + 0x20, new byte[]{ 0x01, 0x02, 0xAB });
      // Record 4 gets id 9, past the two names, and no field bytes, so its row shows an empty name
      // and zeros.
      NativeSimulation.WriteMemory(record3 + 0xBD0 + 2, BitConverter.GetBytes((short)9));
      PModMain.Init();

      var rows = Game.Rows(
        "control-props.log",
        () => SingletonMonoBehaviour<SimulationDumper>.Instance.LogEachControlPropOffset(
          new SimulationValue{ offset = 0x20, bytes = 3 }
        )
      );

      Assert.Equal(4000, rows.Length);
      Assert.Equal("3\t1\tm1\t01-02-AB", rows[3]);
      // An id outside the object names has no name.
      Assert.Equal("4\t9\t\t00-00-00", rows[4]);
    }

    [Fact]
    public void TempExceptionLogWritesTheExceptionInsteadOfThrowing() {
      // Deleted first so text from an earlier run can't satisfy Contains.
      File.Delete(DebugUtil.DEBUG_LOG_PATH);

      DebugUtil.TempExceptionLog(() => throw new InvalidOperationException("tick failed"));

      Assert.Contains(
        "InvalidOperationException: tick failed",
        File.ReadAllText(DebugUtil.DEBUG_LOG_PATH)
      );
    }
  }
}
