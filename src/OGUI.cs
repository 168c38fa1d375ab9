using UnityEngine;

/// <summary>
/// GUI drawing shared by the menus.
/// </summary>
public static class OGUI {
  /// <summary>
  /// Draws the text one pixel off in each diagonal in the outline colour, then the text itself on
  /// top.
  /// </summary>
  public static void DrawOutline(Rect rect, string text, GUIStyle style, Color outlineColour) {
    var outline = new GUIStyle(style);
    outline.normal.textColor = outlineColour;
    for (int dx = -1; dx <= 1; dx += 2) {
      for (int dy = -1; dy <= 1; dy += 2) {
        GUI.Label(new Rect(rect.x + dx, rect.y + dy, rect.width, rect.height), text, outline);
      }
    }
    GUI.Label(rect, text, style);
  }

  /// <summary>
  /// Draws the texture and tells whether it was clicked this frame.
  /// </summary>
  public static bool button(Rect rect, Texture texture, ScaleMode scaleMode) {
    GUI.DrawTexture(rect, texture, scaleMode);
    return GUI.Button(rect, GUIContent.none, GUIStyle.none);
  }
}
