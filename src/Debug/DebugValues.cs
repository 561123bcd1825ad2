/*
 * Keeps a per-key table of katamari readings for debug display, filled from event bus callbacks.
 * Each physics tick copies diameter, volume and position from the shared game work and reads speed
 * and the 3x3 matrix through native calls. It then feeds position, velocity and game time into a
 * 60-frame SpeedCalc to get the speed towards a stored target. Stick-state events replace the
 * stored analog input, and the typed getters cast whatever object is stored under their key.
 */
using System.Collections.Generic;
using UnityEngine;

using PMod.Gameplay;
using PMod.Score;

namespace PMod.Debug {
  public enum DEBUG_VALUE : int {
    DIAM_CM,
    INTERNAL_VELOCITY,
    VELOCITY,
    ANALOG_INPUT,
    PLAYER_SW_CHANGE,
    POSITION,
    VOLUME,
    TARGET_POSITION,
    SPEED_TOWARDS_TARGET,
    AVG_SPEED_TOWARDS_TARGET,
    KATAMARI_MATRIX,
  }

  public struct AnalogInput {
    public float lsX;
    public float lsY;
    public float rsX;
    public float rsY;
    public bool l3;
    public bool r3;
    public bool l3Press;
    public bool r3Press;

    public AnalogInput(
      float lsX,
      float lsY,
      float rsX,
      float rsY,
      bool l3,
      bool r3,
      bool l3Press,
      bool r3Press
    ) {
      this.lsX = lsX;
      this.lsY = lsY;
      this.rsX = rsX;
      this.rsY = rsY;
      this.l3 = l3;
      this.r3 = r3;
      this.l3Press = l3Press;
      this.r3Press = r3Press;
    }
  }

  /// <summary>
  /// One snapshot of position, velocity and game time, the unit that SpeedCalc stores and compares.
  /// </summary>
  public class KatamariState {
    public Vector3 position;
    public Vector3 velocity;
    public GameTime time;

    public KatamariState(
      Vector3 position,
      Vector3 velocity,
      GameTime time
    ) {
      this.position = position;
      this.velocity = velocity;
      this.time     = time;
    }
  }

  internal class DebugValues : SingletonMonoBehaviour<DebugValues> {
    private GlobalWork gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
    private EventBus eventBus = SingletonMonoBehaviour<EventBus>.Instance;
    private PModGameplay gameplay =
      SingletonMonoBehaviour<PModGameplay>.Instance;

    public Dictionary<DEBUG_VALUE, object> values =
      new Dictionary<DEBUG_VALUE, object>();

    /// <summary>
    /// The window is 60, so snapshots are dropped once they lie more than 60 in-game frames behind
    /// the newest.
    /// </summary>
    SpeedCalc targetSpeedCalc = new SpeedCalc(60);

    public DebugValues() {
      var eventTag = this.GetType().ToString();

      // Both handlers are registered with a tag taken from this type's name and the same value 50.
      eventBus.On(
        VOID_EVENT.GAME_PHYSICS_TICK,
        eventTag,
        50,
        OnGamePhysicsTick
      );
      eventBus.On<AnalogInput>(
        GAME_INPUT_EVENT.GAME_SET_STICK_STATE,
        eventTag,
        50,
        OnGameSetStickState
      );

      // construct initial values so they are never null
      values[DEBUG_VALUE.INTERNAL_VELOCITY] = default(Vector3);
      values[DEBUG_VALUE.TARGET_POSITION] = default(Vector3);
      // The matrix array is created once here and reused: each tick writes its nine entries in
      // place through out arguments.
      values[DEBUG_VALUE.KATAMARI_MATRIX] = new float[3 * 3];
    }

    public object GetValue(DEBUG_VALUE key) => values.ContainsKey(key)
      ? values[key]
      : null;

    /// <summary>
    /// Returns 0 until the first physics tick has stored a diameter; GetVolume below works the same
    /// way.
    /// </summary>
    public float GetDiamCm() => values.ContainsKey(DEBUG_VALUE.DIAM_CM)
      ? (float)values[DEBUG_VALUE.DIAM_CM]
      : 0F;
    public float GetVolume() => values.ContainsKey(DEBUG_VALUE.VOLUME)
      ? (float)values[DEBUG_VALUE.VOLUME]
      : 0F;
    public Vector3 GetPosition() => (Vector3)GetValue(DEBUG_VALUE.POSITION);
    public Vector3 GetVelocity() =>
      (Vector3)GetValue(DEBUG_VALUE.INTERNAL_VELOCITY);
    public Vector3 GetObservedVelocity() =>
      (Vector3)GetValue(DEBUG_VALUE.VELOCITY);

    public AnalogInput GetAnalogInput() =>
      (AnalogInput)GetValue(DEBUG_VALUE.ANALOG_INPUT);

    public Vector3 GetTargetPosition() =>
      (Vector3)GetValue(DEBUG_VALUE.TARGET_POSITION);

    public float GetSpeedTowardsTarget() =>
      (float)GetValue(DEBUG_VALUE.SPEED_TOWARDS_TARGET);

    public float GetAvgSpeedTowardsTarget() =>
      (float)GetValue(DEBUG_VALUE.AVG_SPEED_TOWARDS_TARGET);

    public float[] GetKatamariMatrix() =>
      (float[])GetValue(DEBUG_VALUE.KATAMARI_MATRIX);

    /// <summary>
    /// Stores the latest position recorded by a physics tick as the target that both speed values
    /// are measured against.
    /// </summary>
    public void TargetCurrentPosition() =>
      SetTargetPosition(
        GetPosition()
      );

    private void SetTargetPosition(Vector3 position) =>
      values[DEBUG_VALUE.TARGET_POSITION] = position;

    private void OnGamePhysicsTick() {
      values[DEBUG_VALUE.DIAM_CM] = gWork.katamariDiameter[0];
      values[DEBUG_VALUE.VOLUME]  = gWork.katamariVolume[0];
      values[DEBUG_VALUE.POSITION] = gWork.katamariPosition;
      // The components are filled through the out arguments of the native call for index 0.
      var velocity = default(Vector3);
      PMod.Simulation.SimulationNativeMethods.GetSpeed(
        0,
        out velocity.x,
        out velocity.y,
        out velocity.z
      );
      values[DEBUG_VALUE.INTERNAL_VELOCITY] = velocity;
      values[DEBUG_VALUE.VELOCITY] = gameplay.CurrentObservedVelocity();

      float[] katamariMatrix = (float[])values[DEBUG_VALUE.KATAMARI_MATRIX];
      PMod.Simulation.SimulationNativeMethods.GetKatamariMatrix(
        0,
        out katamariMatrix[0],
        out katamariMatrix[1],
        out katamariMatrix[2],
        out katamariMatrix[3],
        out katamariMatrix[4],
        out katamariMatrix[5],
        out katamariMatrix[6],
        out katamariMatrix[7],
        out katamariMatrix[8]
      );

      // Position and velocity must be stored above before this point, because the snapshot reads
      // them back through the getters.
      targetSpeedCalc.RecordState(
        new KatamariState(
          GetPosition(),
          GetVelocity(),
          gameplay.CurrentGameTime()
        )
      );
      // Computed after recording, so the instant speed uses this tick and the one before it, and
      // the average spans the whole retained window.
      values[DEBUG_VALUE.SPEED_TOWARDS_TARGET] =
        targetSpeedCalc.SpeedTowardsTarget(GetTargetPosition());
      values[DEBUG_VALUE.AVG_SPEED_TOWARDS_TARGET] =
        targetSpeedCalc.AvgSpeedTowardsTarget(GetTargetPosition());
    }

    /// <summary>
    /// Keeps only the most recent stick state, and each new one overwrites the last.
    /// </summary>
    private void OnGameSetStickState(AnalogInput gameInput) => values[
        DEBUG_VALUE.ANALOG_INPUT
      ] = gameInput;

    public void UpdatePlayerValues(
      int u8SwChange // this data exists in SimulationValues player props
    ) {
      values[DEBUG_VALUE.PLAYER_SW_CHANGE] = u8SwChange;
    }
  }
}
