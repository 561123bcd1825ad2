/*
 * Maps each event value to a list of handlers kept sorted by priority, so On inserts in place and
 * Emit just walks the list. Keys are boxed enum values, and boxed enums of different types are
 * unequal, so GAME_PHYSICS_TICK and GAME_SET_STICK_STATE, both 0, stay separate.
 */
using System;
using System.Collections.Generic;

namespace PMod {
  public enum VOID_EVENT : int {
    GAME_PHYSICS_TICK,
  }

  public enum GAME_INPUT_EVENT : int {
    GAME_SET_STICK_STATE,
  }

  /// <summary>
  /// Runs an event's handlers in ascending priority, ties in the order they were added.
  /// </summary>
  internal class EventBus : SingletonMonoBehaviour<EventBus> {
    private Dictionary<object, List<KeyValuePair<int, Delegate>>> handlers =
      new Dictionary<object, List<KeyValuePair<int, Delegate>>>();

    public void On(VOID_EVENT e, string tag, int priority, Action handler) =>
      Add(e, priority, handler);

    public void On<T>(GAME_INPUT_EVENT e, string tag, int priority, Action<T> handler) =>
      Add(e, priority, handler);

    public void Emit(VOID_EVENT e) {
      foreach (var handler in Handlers(e)) ((Action)handler).Invoke();
    }

    public void Emit<T>(GAME_INPUT_EVENT e, T value) {
      foreach (var handler in Handlers(e)) ((Action<T>)handler).Invoke(value);
    }

    private void Add(object e, int priority, Delegate handler) {
      if (!handlers.ContainsKey(e)) {
        handlers[e] = new List<KeyValuePair<int, Delegate>>();
      }
      var list = handlers[e];
      // Inserts before the first handler with a strictly higher priority, or at the end: adding
      // 30, 10, 20, 10 gives 10, 10, 20, 30 with the earlier 10 first.
      int idx = list.FindIndex(h => h.Key > priority);
      list.Insert(idx < 0 ? list.Count : idx, new KeyValuePair<int, Delegate>(priority, handler));
    }

    /// <summary>
    /// Returns a copy, so a handler that calls On during Emit doesn't change the loop in progress.
    /// </summary>
    private Delegate[] Handlers(object e) => handlers.ContainsKey(e)
      ? handlers[e].ConvertAll(h => h.Value).ToArray()
      : new Delegate[0];
  }
}
