// Stand-in for the XboxCtrlrInput plugin's pads (a device): none is plugged unless the host plugs
// them, and the host sets their buttons and axes. Controllers count pads from 1, so a controller
// is there when its number is at most the number plugged.
using System.Collections.Generic;
using UnityEngine;

namespace XboxCtrlrInput;

public enum XboxController { First = 1, Second }

public enum XboxButton { A, X }

public enum XboxAxis { LeftStickX, RightStickY }

public static class XCI
{
    // Host side: how many pads are plugged, and what their buttons and axes read.
    public static int plugged;
    public static Buttons<(XboxController, XboxButton)> buttons = new();
    public static readonly Dictionary<(XboxController, XboxAxis), float> axes = new();

    public static int GetNumPluggedCtrlrs() => plugged;
    public static bool GetButtonDown(XboxButton button, XboxController controller) => buttons.Down((controller, button));
    public static bool GetButtonUp(XboxButton button, XboxController controller) => buttons.Up((controller, button));
    public static float GetAxis(XboxAxis axis, XboxController controller) => axes.GetValueOrDefault((controller, axis));
}
