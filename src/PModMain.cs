using UnityEngine;

using PMod.Debug;
using PMod.Gameplay;
using PMod.Simulation;

namespace PMod {
  /// <summary>
  /// Called once by the game's mod loader; adds the singletons so that each one finds, in its
  /// field initializers, the ones it reads.
  /// </summary>
  public static class PModMain {
    public static void Init() {
      var gameObject = new GameObject("PMod");
      gameObject.AddComponent<EventBus>();
      gameObject.AddComponent<PModStrings>();
      gameObject.AddComponent<SimulationMemory>();
      gameObject.AddComponent<PModGameplay>();
      gameObject.AddComponent<DebugValues>();
      gameObject.AddComponent<ObjectDataDumper>();
      gameObject.AddComponent<PlacementDumper>();
      gameObject.AddComponent<ObjectVolumeCalc>();
      gameObject.AddComponent<SimulationDumper>();
    }
  }
}
