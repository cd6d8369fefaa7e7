namespace TCar {
  /// <summary>
  /// One slogan of ThreeLiners, in three display lines.
  /// </summary>
  public class ThreeLiner {
    public string row1;
    public string row2;
    public string row3;
  } // end class ThreeLiner
} // end namespace TCar
