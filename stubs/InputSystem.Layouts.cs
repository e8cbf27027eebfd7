// Stand-in for the other Input System namespaces that src/ names (see InputSystem.cs).
namespace UnityEngine.InputSystem.Layouts
{
    public struct InputDeviceDescription
    {
        public string interfaceName, manufacturer, product;
        public string ToJson() => JsonUtility.ToJson(this, true);
    }

    public class InputControlAttribute : Attribute { public string layout; }
}

namespace UnityEngine.InputSystem.Utilities
{
    /// <summary>
    /// The format string is dropped here, while the Input System keeps it as formatString.
    /// </summary>
    public class DisplayStringFormatAttribute : Attribute { public DisplayStringFormatAttribute(string formatString) { } }
}

namespace UnityEngine.InputSystem.LowLevel { public class InputEventTrace { } }

namespace UnityEngine.InputSystem.Controls { }
