/*
 * Keeps a rolling list of katamari snapshots and measures how fast the distance to a target point
 * shrinks. Each recorded snapshot goes to the end of the list. A positive window drops the oldest
 * snapshots by in-game frame count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using PMod.Score;

namespace PMod.Debug {
  public class SpeedCalc {
    private DebugValues debugValues = SingletonMonoBehaviour<DebugValues>.Instance;
    private int maxSnapshotFrames;
    private LinkedList<KatamariState> states;

    public SpeedCalc(int maxSnapshotFrames) {
      this.maxSnapshotFrames = maxSnapshotFrames;
      Reset();
    }

    public SpeedCalc() : this(-1) {}

    public void Reset() {
      states = new LinkedList<KatamariState>();
    }

    public void RecordState(KatamariState state) {
      states.AddLast(state); 
      PurgeOldStates();
    }

    public KatamariState Oldest() => states.First.Value;
    public KatamariState Newest() => states.Last.Value;

    public int SnapshotDuration() =>
      Newest().time.igtFrames - Oldest().time.igtFrames;

    public float SpeedTowardsTarget(Vector3 target) => states.Count < 2
      ? 0
      : SpeedTowardsTarget(target, states.Last.Value, states.Last.Previous.Value);

    public float AvgSpeedTowardsTarget(Vector3 target) => states.Count < 2
      ? 0
      : SpeedTowardsTarget(target, states.Last.Value, states.First.Value);

    private void PurgeOldStates() {
      // A non-positive window, such as the one from the parameterless constructor, keeps every
      // snapshot.
      if (maxSnapshotFrames <= 0) return;

      // A single remaining snapshot has a duration of zero, so the loop always stops.
      while (SnapshotDuration() > maxSnapshotFrames) {
        states.RemoveFirst();
      }
    }

    private float SpeedTowardsTarget(
      Vector3 target,
      KatamariState newer,
      KatamariState older
    ) {
      if (newer == null || older == null) return 0;
      // The change in distance is divided by the control frames elapsed. With the older snapshot
      // 10 units away at frame 100 and the newer one 7 units away at frame 103, the result is (7 -
      // 10) / (100 - 103) = 1, which is positive when closing in.
      int timeDuration = older.time.katamariControlFrames - newer.time.katamariControlFrames;
      float distance1 = (target - newer.position).magnitude;
      float distance2 = (target - older.position).magnitude;
      return (distance1 - distance2) / timeDuration;
    }
  }
}
