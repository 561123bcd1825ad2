/*
 * Drives the mod as the game would: a test sets GlobalWork and native state, calls Init so the
 * singletons bind to it, then emits stick and tick events and reads DebugValues, while
 * SpeedCalcTests feed SpeedCalc states directly. Tick sets the position before emitting so
 * PModGameplay's tick handler sees the new value.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

using PMod.Debug;
using PMod.Score;

namespace PMod.Tests {
  public class ReadingsTests {
    private GlobalWork gWork = Game.NewWork();
    private DebugValues debugValues;
    private EventBus eventBus;

    private void Init() {
      PModMain.Init();
      debugValues = SingletonMonoBehaviour<DebugValues>.Instance;
      eventBus = SingletonMonoBehaviour<EventBus>.Instance;
    }

    private void Tick(Vector3 position) {
      gWork.katamariPosition = position;
      eventBus.Emit(VOID_EVENT.GAME_PHYSICS_TICK);
    }

    private void Stick(AnalogInput input) =>
      eventBus.Emit(GAME_INPUT_EVENT.GAME_SET_STICK_STATE, input);

    [Fact]
    public void TickStoresEachReading() {
      gWork.katamariDiameter[0] = 30F;
      gWork.katamariVolume[0] = 2.5F;
      var matrix = new float[]{ 1, 2, 3, 4, 5, 6, 7, 8, 9 };
      NativeSimulation.SetSpeed(0, 1F, 2F, 3F);
      NativeSimulation.SetKatamariMatrix(0, matrix);
      Init();
      var input = new AnalogInput(0.5F, -1F, 0F, 0.25F, true, false, true, false);

      Stick(input);
      Tick(new Vector3(1, 2, 3));
      Tick(new Vector3(4, 6, 3));

      Assert.Equal(30F, debugValues.GetDiamCm());
      Assert.Equal(2.5F, debugValues.GetVolume());
      Assert.Equal(new Vector3(4, 6, 3), debugValues.GetPosition());
      Assert.Equal(new Vector3(1, 2, 3), debugValues.GetVelocity());
      // Observed velocity is the position change per tick, (4, 6, 3) - (1, 2, 3) = (3, 4, 0),
      // while GetVelocity returns the native speed set above.
      Assert.Equal(new Vector3(3, 4, 0), debugValues.GetObservedVelocity());
      Assert.Equal(matrix, debugValues.GetKatamariMatrix());
      Assert.Equal(input, debugValues.GetAnalogInput());
    }

    [Fact]
    public void ApproachingTheTargetOneUnitPerControlFrameGivesSpeedOne() {
      Init();
      Stick(default(AnalogInput));
      Tick(new Vector3(5, 5, 0));
      // Takes this tick's position, (5, 5, 0), as the target.
      debugValues.TargetCurrentPosition();
      // Far more frames than the 60 kept, so the window holds only the approach.
      for (int distance = 100; distance > 20; distance--) {
        Stick(default(AnalogInput));
        // x runs from 105 down to 26 over 80 frames; only the first step, a jump of 100 away,
        // breaks the 1-unit approach.
        Tick(new Vector3(5 + distance, 5, 0));
      }

      Assert.Equal(new Vector3(5, 5, 0), debugValues.GetTargetPosition());
      // Distance to (5, 5, 0) shrinks 1 unit per frame, with one stick event each, giving 1.
      Assert.Equal(1F, debugValues.GetSpeedTowardsTarget());
      Assert.Equal(1F, debugValues.GetAvgSpeedTowardsTarget());
    }

    [Fact]
    public void EventBusRunsHandlersByAscendingPriority() {
      Init();
      var order = new List<string>();
      eventBus.On(VOID_EVENT.GAME_PHYSICS_TICK, "test", 30, () => order.Add("30"));
      eventBus.On(VOID_EVENT.GAME_PHYSICS_TICK, "test", 10, () => order.Add("10a"));
      eventBus.On(VOID_EVENT.GAME_PHYSICS_TICK, "test", 20, () => order.Add("20"));
      eventBus.On(VOID_EVENT.GAME_PHYSICS_TICK, "test", 10, () => order.Add("10b"));

      eventBus.Emit(VOID_EVENT.GAME_PHYSICS_TICK);

      // Both 10s run first in the order added, then 20 and 30.
      Assert.Equal(new[]{ "10a", "10b", "20", "30" }, order);
    }
  }

  public class SpeedCalcTests {
    /// <summary>
    /// Both frame counters equal frame, so the checks hold whichever one SpeedCalc uses.
    /// </summary>
    private static KatamariState State(float x, int frame) => new KatamariState(
      new Vector3(x, 0, 0),
      default(Vector3),
      new GameTime{ igtFrames = frame, katamariControlFrames = frame }
    );

    [Fact]
    public void StatesOlderThanTheLimitArePurged() {
      var speedCalc = new SpeedCalc(60);
      var newest = State(1, 61);
      speedCalc.RecordState(State(0, 0));
      speedCalc.RecordState(newest);

      // Frames 0 and 61 are 61 apart, more than the limit of 60, so only the newest remains.
      Assert.Same(newest, speedCalc.Oldest());
    }

    [Fact]
    public void FewerThanTwoStatesGiveZero() {
      var speedCalc = new SpeedCalc();
      Assert.Equal(0F, speedCalc.SpeedTowardsTarget(default(Vector3)));
      speedCalc.RecordState(State(5, 1));

      // A single state still gives zero.
      Assert.Equal(0F, speedCalc.SpeedTowardsTarget(default(Vector3)));
      Assert.Equal(0F, speedCalc.AvgSpeedTowardsTarget(default(Vector3)));
    }

    [Fact]
    public void MovingAwayGivesNegativeSpeed() {
      var speedCalc = new SpeedCalc();
      speedCalc.RecordState(State(1, 1));
      speedCalc.RecordState(State(3, 2));
      speedCalc.RecordState(State(4, 3));

      // The target is the origin, with distances 1, 3, 4 at frames 1, 2, 3: the last step grows 1
      // in one frame, giving -1, and oldest to newest grows 3 over 2 frames, giving -1.5.
      Assert.Equal(-1F, speedCalc.SpeedTowardsTarget(default(Vector3)));
      Assert.Equal(-1.5F, speedCalc.AvgSpeedTowardsTarget(default(Vector3)));
    }
  }
}
