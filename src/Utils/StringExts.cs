/// <summary>
/// Formatting that fails loudly: a placeholder without its argument throws.
/// </summary>
public static class StringExts {
  public static string enforceFormatWith(this string format, params object[] args) {
    return string.Format(format, args);
  }
}
