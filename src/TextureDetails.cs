/*
 * Stores a screen rectangle with a main texture and an optional alternate texture. The extension
 * draws it through OGUI.button, scaled to fit, and returns that call's result.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class TextureDetails {
  public Rect position;
  public Texture texture;
  public Texture altTexture;

  [SuppressMessage("ReSharper", "UnusedMember.Global")]
  public TextureDetails(Rect pos, Texture tex, Texture altTex = null) {
    this.position = pos;
    texture = tex;
    altTexture = altTex;
  }
}

public static class TextureDetailsExtensions {
  public static bool button(this TextureDetails details, bool useAltTexture = false) {
    var texture = useAltTexture ? details.altTexture : details.texture;
    return OGUI.button(details.position, texture, ScaleMode.ScaleToFit);
  }
}
