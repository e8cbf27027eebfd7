// Stand-in for Unity's Input System package. It reads no hardware: the host reports the devices and
// sets the value of each bound control.
using System.Reflection;
using System.Text.Json;
using UnityEngine.InputSystem.Layouts;

namespace UnityEngine.InputSystem;

public static class InputSystem
{
    /// <summary>
    /// A plain writable list here, unlike the read-only array the Input System exposes.
    /// </summary>
    public static readonly List<InputDevice> devices = new();
    static readonly List<InputDeviceDescription> unsupported = new();
    static readonly Dictionary<string, JsonElement> layouts = new(); // name: device matcher
    internal static readonly Dictionary<string, Type> processors = new(StringComparer.OrdinalIgnoreCase);
    internal static readonly Dictionary<string, Type> composites = new(StringComparer.OrdinalIgnoreCase);

    public static void RegisterProcessor<T>() => Register(processors, typeof(T), "Processor");
    public static void RegisterBindingComposite<T>() => Register(composites, typeof(T), "Composite");

    static void Register(Dictionary<string, Type> registry, Type type, string suffix) =>
        registry[type.Name.EndsWith(suffix) ? type.Name[..^suffix.Length] : type.Name] = type;

    public static void RegisterLayout(string json)
    {
        var layout = JsonDocument.Parse(json).RootElement;
        layouts[layout.GetProperty("name").GetString()] = layout.GetProperty("device");
        foreach (var description in unsupported.ToArray())
        {
            unsupported.Remove(description);
            AddDevice(description);
        }
    }

    // The host reports a plugged-in device: a device of the first layout that fits it, else unsupported.
    public static void AddDevice(InputDeviceDescription description)
    {
        // Matching here is exact, case-insensitive equality on three fields; the Input System's
        // matcher also accepts regular expressions.
        var layout = layouts.FirstOrDefault(l => l.Value.EnumerateObject().All(p => string.Equals(p.Value.GetString(),
            p.Name switch { "interface" => description.interfaceName, "manufacturer" => description.manufacturer, "product" => description.product, _ => null },
            StringComparison.OrdinalIgnoreCase))).Key;
        if (layout == null) unsupported.Add(description);
        else devices.Add(new InputDevice { name = layout, description = description });
    }

    /// <summary>
    /// Returns the live list, so clearing it drops the devices; the Input System returns a new
    /// list.
    /// </summary>
    public static List<InputDeviceDescription> GetUnsupportedDevices() => unsupported;
}

public class InputControl { }

public class InputDevice { public string name; public InputDeviceDescription description; }

public abstract class InputProcessor<TValue> where TValue : struct
{
    public abstract TValue Process(TValue value, InputControl control);
}

public abstract class InputBindingComposite<TValue> where TValue : struct
{
    public abstract TValue ReadValue(ref InputBindingCompositeContext context);
    public virtual float EvaluateMagnitude(ref InputBindingCompositeContext context) => -1;
}

public struct InputBindingCompositeContext
{
    internal float[] parts; // by part number
    public TValue ReadValue<TValue>(int partNumber) where TValue : struct => (TValue)(object)parts[partNumber];
}

// An action with one binding: a control, or a composite of parts, then its processors.
public class InputAction
{
    public string name, composite, overridePath;
    public string[] processors = { };
    public float value; // set by the host, as are the parts
    public Dictionary<string, float> parts = new();
    public bool enabled;

    public TValue ReadValue<TValue>() where TValue : struct
    {
        if (!enabled) return default;
        var result = composite == null ? (TValue)(object)value : Composite<TValue>(out var context).ReadValue(ref context);
        foreach (var p in processors)
            result = ((InputProcessor<TValue>)Activator.CreateInstance(InputSystem.processors[p])).Process(result, null);
        return result;
    }

    public float GetControlMagnitude() => Composite<float>(out var context).EvaluateMagnitude(ref context);

    InputBindingComposite<TValue> Composite<TValue>(out InputBindingCompositeContext context) where TValue : struct
    {
        var c = (InputBindingComposite<TValue>)Activator.CreateInstance(InputSystem.composites[composite]);
        var fields = c.GetType().GetFields().Where(f => f.IsDefined(typeof(InputControlAttribute))).ToArray();
        context = new InputBindingCompositeContext { parts = fields.Select(f => parts.GetValueOrDefault(f.Name)).Prepend(0).ToArray() };
        for (int i = 0; i < fields.Length;) fields[i].SetValue(c, ++i);
        return c;
    }
}

public class InputActionReference : Object { public InputAction action; }

public class InputActionAsset : Object
{
    public readonly List<InputAction> actions = new();
    public void Enable() => actions.ForEach(a => a.enabled = true);
    public void Disable() => actions.ForEach(a => a.enabled = false);
    /// <summary>
    /// Entries carry only action and path here; the Input System also writes id, interactions and
    /// processors.
    /// </summary>
    public string SaveBindingOverridesAsJson() =>
        JsonSerializer.Serialize(new { bindings = actions.Where(a => a.overridePath != null).Select(a => new { action = a.name, path = a.overridePath }) });
}
