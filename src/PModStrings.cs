namespace PMod {
  internal class PModStrings : SingletonMonoBehaviour<PModStrings> {
    private GlobalWork gWork = SingletonMonoBehaviour<GlobalWork>.Instance;

    /// <summary>
    /// MONO_ID of the object name at that index; empty for an index outside the list.
    /// </summary>
    public static string GetLocalPropUniqueName(int monoNameIdx) {
      var list = Instance.gWork.monoName.list;
      return monoNameIdx >= 0 && monoNameIdx < list.Count ? list[monoNameIdx].MONO_ID : "";
    }
  }
}
