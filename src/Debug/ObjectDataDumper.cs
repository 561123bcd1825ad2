/*
 * Writes the object name table to object-data-dump.log as tab-separated text. It writes one header
 * row, then one row per entry in the shared name list, with fields in the same order as the
 * header.
 */
namespace PMod.Debug {
  class ObjectDataDumper : SingletonMonoBehaviour<ObjectDataDumper> {
    public GlobalWork gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
    public PModStrings strings = SingletonMonoBehaviour<PModStrings>.Instance;
    
    public void Dump() {
      DebugUtil.AppendRecord(
        "object-data-dump.log",
        ObjectRecordFields()
      );
      // Each call appends to the file, so running Dump twice leaves two header rows in it.
      for (int i = 0; i < gWork.monoName.list.Count; i++) {
        DebugUtil.AppendRecord(
          "object-data-dump.log",
          ObjectRecord(i)
        );
      }
    }

    public string[] ObjectRecordFields() {
      return new string[]{
        "MONO_ID",
        "TEXT_ID1",
        "TEXT_ID2",
        "CATEGORY_ID",
        "SIZE",
        "SPOT_ID",
        "RARE",
        "UNIT_ID",
        "ANIM_NAME",
        "IGNORE_HOLE",
        "SIZE_ID",
        "ATTACH_PATCH"
      };
    }

    /// <summary>
    /// The ANIM_NAME entries are joined with commas, which keeps the record at the header's twelve
    /// columns.
    /// </summary>
    public string[] ObjectRecord(int idx) {
      var param = gWork.monoName.list[idx];

      return new string[]{
        param.MONO_ID,
        param.TEXT_ID1,
        param.TEXT_ID2,
        param.CATEGORY_ID,
        param.SIZE,
        param.SPOT_ID,
        param.RARE.ToString(),
        param.UNIT_ID,
        string.Join(",", param.ANIM_NAME),
        param.IGNORE_HOLE.ToString(),
        param.SIZE_ID,
        param.ATTACH_PATCH.ToString()
      };
    }
  }
}
