// Stand-in for the Unity engine: only the members that the mod calls.
using System;

namespace UnityEngine {
  public struct Vector3 {
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z) {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

    public static Vector3 operator -(Vector3 a, Vector3 b) =>
      new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public override string ToString() => string.Format("({0}, {1}, {2})", x, y, z);
  }

  public class MonoBehaviour {}

  public class GameObject {
    public string name;

    public GameObject(string name) {
      this.name = name;
    }

    /// <summary>
    /// Only constructs the component, unlike Unity, which attaches it to this object.
    /// </summary>
    public T AddComponent<T>() where T : MonoBehaviour, new() => new T();
  }
}
