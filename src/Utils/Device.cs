using UnityEngine;

namespace Utils {
  /// <summary>
  /// What the game runs on: the game console, a desktop computer or a mobile device.
  /// </summary>
  public static class Device {
    const string GAMESTICK_MODEL = "PlayJam GameStick";

    public static bool isGamestick { get { return SystemInfo.deviceModel == GAMESTICK_MODEL; } }
    public static bool isDesktop { get { return SystemInfo.deviceType == DeviceType.Desktop && !isGamestick; } }
    public static bool devBuild { get { return Debug.isDebugBuild; } }
  }
}
