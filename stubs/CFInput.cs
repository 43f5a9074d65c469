// Stand-in for Control Freak's CFInput (an asset-store touch input package): buttons that the host
// presses and releases.
using System.Collections.Generic;
using UnityEngine;

public static class CFInput
{
    // Each held button with the number of frames run when it was pressed.
    static Dictionary<string, int> held = new Dictionary<string, int>();

    public static bool GetButton(string name) => held.ContainsKey(name);

    // True only in the first frame after the press.
    public static bool GetButtonDown(string name) => held.TryGetValue(name, out int pressed) && pressed == Engine.frame - 1;

    internal static void Press(string name) => held.TryAdd(name, Engine.frame);
    internal static void Release(string name) => held.Remove(name);
}
