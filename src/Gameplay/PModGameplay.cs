using UnityEngine;

using PMod.Debug;
using PMod.Score;

namespace PMod.Gameplay {
  /// <summary>
  /// Counts frames and tracks the katamari's movement; its handlers run before DebugValues' (50),
  /// so DebugValues reads this tick's values.
  /// </summary>
  internal class PModGameplay : SingletonMonoBehaviour<PModGameplay> {
    private GlobalWork gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
    private EventBus eventBus = SingletonMonoBehaviour<EventBus>.Instance;

    private int igtFrames;
    private int katamariControlFrames;
    private Vector3 lastPosition;
    private Vector3 observedVelocity;

    public PModGameplay() {
      var eventTag = this.GetType().ToString();
      lastPosition = gWork.katamariPosition;

      eventBus.On(VOID_EVENT.GAME_PHYSICS_TICK, eventTag, 0, OnGamePhysicsTick);
      eventBus.On<AnalogInput>(
        GAME_INPUT_EVENT.GAME_SET_STICK_STATE,
        eventTag,
        0,
        input => katamariControlFrames++
      );
    }

    /// <summary>
    /// Change of the katamari's position over the last physics tick.
    /// </summary>
    public Vector3 CurrentObservedVelocity() => observedVelocity;

    public GameTime CurrentGameTime() => new GameTime{
      igtFrames = igtFrames,
      katamariControlFrames = katamariControlFrames
    };

    private void OnGamePhysicsTick() {
      igtFrames++;
      observedVelocity = gWork.katamariPosition - lastPosition;
      lastPosition = gWork.katamariPosition;
    }
  }
}
