// Stand-in for the CnControls on-screen joystick: GetAxis is the game's side, SetAxis the thumb's.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// The axis where the thumb holds it, 0 when untouched.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
    }
}
