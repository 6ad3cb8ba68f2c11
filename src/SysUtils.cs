namespace _Utils.SysUtils
{
  public static class SysUtils
  {
    // The number in the text, or the default when the text isn't one.
    public static int StrToIntDef(string text, int defaultValue)
    {
      int value;
      return int.TryParse(text, out value) ? value : defaultValue;
    }
  }
}
