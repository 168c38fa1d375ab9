using UnityEngine;

namespace Utils {
  /// <summary>
  /// The player's input, read from the engine each frame. Keyboard: Escape is back and Return is
  /// action. The game pad gives its buttons as joystick buttons (A 0, B 1, X 2, Y 3, shoulders 4
  /// and 5, start 7, d-pad up, down, left and right 8 to 11) and its stick as the axes
  /// "Joystick X" and "Joystick Y".
  /// </summary>
  public static class Controls {
    public enum Kind {
      PC,
      Tilt,
      Touch
    }

    const KeyCode BTN_A = KeyCode.JoystickButton0;
    const KeyCode DPAD_UP = KeyCode.JoystickButton8;
    const KeyCode DPAD_DOWN = KeyCode.JoystickButton9;
    const KeyCode DPAD_LEFT = KeyCode.JoystickButton10;
    const KeyCode DPAD_RIGHT = KeyCode.JoystickButton11;
    const float STICK_PUSHED = 0.5f;

    static int stickFrame = -1;
    static Vector2 stick, lastStick;

    public static bool backPressed { get { return Input.GetKeyDown(KeyCode.Escape); } }
    public static bool actionPressed { get { return Input.GetKeyDown(KeyCode.Return) || btnA; } }
    /// <summary>
    /// Any key, game-pad button or mouse button went down this frame.
    /// </summary>
    public static bool anyKeyPressed { get { return Input.anyKeyDown; } }

    public static bool btnA { get { return Input.GetKeyDown(BTN_A); } }
    public static bool btnAHolded { get { return Input.GetKey(BTN_A); } }
    public static bool btnB { get { return Input.GetKeyDown(KeyCode.JoystickButton1); } }
    public static bool btnX { get { return Input.GetKeyDown(KeyCode.JoystickButton2); } }
    public static bool btnY { get { return Input.GetKeyDown(KeyCode.JoystickButton3); } }
    public static bool btnLeftShoulder { get { return Input.GetKeyDown(KeyCode.JoystickButton4); } }
    public static bool btnRightShoulder { get { return Input.GetKeyDown(KeyCode.JoystickButton5); } }
    public static bool btnStart { get { return Input.GetKeyDown(KeyCode.JoystickButton7); } }

    public static bool dPadUp { get { return Input.GetKeyDown(DPAD_UP); } }
    public static bool dPadDown { get { return Input.GetKeyDown(DPAD_DOWN); } }
    public static bool dPadLeft { get { return Input.GetKeyDown(DPAD_LEFT); } }
    public static bool dPadRight { get { return Input.GetKeyDown(DPAD_RIGHT); } }
    public static bool dPadLeftHeld { get { return Input.GetKey(DPAD_LEFT); } }
    public static bool dPadRightHeld { get { return Input.GetKey(DPAD_RIGHT); } }

    public static float analogX { get { return Input.GetAxis("Joystick X"); } }

    /// <summary>
    /// The stick directions fire once, in the frame the stick is pushed past half way.
    /// </summary>
    public static bool analogLeft { get { return pushed(s => -s.x); } }
    public static bool analogRight { get { return pushed(s => s.x); } }
    public static bool analogUp { get { return pushed(s => s.y); } }
    public static bool analogDown { get { return pushed(s => -s.y); } }

    static bool pushed(System.Func<Vector2, float> direction) {
      if (stickFrame != Time.frameCount) {
        stickFrame = Time.frameCount;
        lastStick = stick;
        stick = new Vector2(analogX, Input.GetAxis("Joystick Y"));
      }
      return direction(stick) > STICK_PUSHED && direction(lastStick) <= STICK_PUSHED;
    }

    public static bool touching { get { return Input.touchCount > 0; } }
    public static bool touchBegan { get { return touching && Input.GetTouch(0).phase == TouchPhase.Began; } }

    /// <summary>
    /// The mouse's sideways movement this frame.
    /// </summary>
    public static float xAxis { get { return Input.GetAxis("Mouse X"); } }
  }
}
