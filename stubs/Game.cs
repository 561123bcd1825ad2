// Stand-in for the game's own classes that the mod reads: only the members that it calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instance is the component of type T added last; the game registers it as the component wakes.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
  public static T Instance;

  public SingletonMonoBehaviour() {
    Instance = this as T;
  }
}

public class Prop {
  public ushort u16MonoNameIdx;
  public float f32Volume;
}

public class MonoNameParam {
  public string MONO_ID;
  public string TEXT_ID1;
  public string TEXT_ID2;
  public string CATEGORY_ID;
  public string SIZE;
  public string SPOT_ID;
  public int RARE;
  public string UNIT_ID;
  public string[] ANIM_NAME;
  public bool IGNORE_HOLE;
  public string SIZE_ID;
  public bool ATTACH_PATCH;
}

public class MonoName {
  public List<MonoNameParam> list = new List<MonoNameParam>();
}

/// <summary>
/// The game's state for the player's katamari (index 0 is player 1) and its loaded tables.
/// </summary>
public class GlobalWork : SingletonMonoBehaviour<GlobalWork> {
  public float[] katamariDiameter = new float[4];
  public float[] katamariVolume = new float[4];
  public Vector3 katamariPosition;
  public Prop[] listProp = new Prop[0];
  public int playMission;
  public MonoName monoName = new MonoName();
}
