namespace PMod.Score {
  /// <summary>
  /// Frame counts at one moment: igtFrames counts physics ticks, katamariControlFrames the frames
  /// in which the game set the player's stick state.
  /// </summary>
  public class GameTime {
    public int igtFrames;
    public int katamariControlFrames;
  }
}
