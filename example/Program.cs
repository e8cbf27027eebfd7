// The start: plays the engine's part (load, the host's devices, the scene, frames) and prints the screen.
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Layouts;
using UnityEngine.UI;
using UnityFFB;

/// <summary>
/// Holds the built scene's components in static fields, so Main and the tests reach them after
/// Build without searching the scene.
/// </summary>
public static class Program
{
    public static InputTest input;
    public static AxisInputVisualizer pitch, canard;
    public static FFBTest ffb;

    // Load, the host's devices and the scene, from a fresh state.
    public static void Build()
    {
        // Load empties the scene list and runs every static method marked
        // RuntimeInitializeOnLoadMethod; it must come first, because components added before it
        // would be dropped from the scene and never get Start or Update.
        Engine.Load();
        // The device lists are static, so clearing them lets Build run again, as each test does,
        // without listing devices twice.
        InputSystem.devices.Clear();
        InputSystem.GetUnsupportedDevices().Clear();
        // Added straight to the list, the keyboard skips layout matching and counts as supported.
        InputSystem.devices.Add(new InputDevice { name = "Keyboard" });
        // Each description goes through layout matching; the tests show the pedals become a device
        // named RudderPedals while the throttle stays unsupported.
        InputSystem.AddDevice(new InputDeviceDescription { interfaceName = "HID", manufacturer = "Acme", product = "Rudder Pedals" });
        InputSystem.AddDevice(new InputDeviceDescription { interfaceName = "HID", manufacturer = "Acme", product = "Throttle" });
        // Constructing the component sets UnityFFB.instance, which Main reads for the force.
        var plugin = new GameObject("UnityFFB").AddComponent<UnityFFB.UnityFFB>();
        plugin.devices = new[] { FFBDevice(plugin, "Wheel", "Steering", "Brake"), FFBDevice(plugin, "Stick", "X", "Y") };

        var canvas = new GameObject("Canvas").transform;
        // These fields are set after AddComponent but before the first Engine.Frame, which is when
        // Start first runs, so Start sees them.
        input = Child("InputTest", canvas).AddComponent<InputTest>();
        input.uiDevices = Child("Devices", input.transform).transform;
        input.uiFFBDevices = Child("FFBDevices", input.transform).transform;
        input.uiUnsupportedDevices = Child("UnsupportedDevices", input.transform).transform;
        input.actionMap = new InputActionAsset();
        // The processor is looked up by its registered name without the Processor suffix, ignoring
        // case.
        pitch = Visualizer(canvas, new InputAction { name = "Flight/Pitch", processors = new[] { "Canard" } });
        // The part keys must match the composite's InputControl fields by name; a part missing
        // from the dictionary reads as 0.
        canard = Visualizer(canvas, new InputAction { name = "Flight/Canard", composite = "SplitCanard", parts = { ["up"] = 0, ["down"] = 0 } });
        ffb = Child("FFBTest", canvas).AddComponent<FFBTest>();
        ffb.label = Child("Label", ffb.transform).AddComponent<Text>();
        ffb.slider = Child("Slider", ffb.transform).AddComponent<Slider>();
    }

    static DeviceInfo FFBDevice(UnityFFB.UnityFFB plugin, string name, params string[] axes)
    {
        // Axes are keyed by the device's name, which is also its guidInstance, so SelectDevice can
        // find them.
        plugin.deviceAxes[name] = axes.Select(a => new DeviceAxisInfo { name = a }).ToArray();
        return new DeviceInfo { guidInstance = name, productName = "FFB " + name, instanceName = name + " 1" };
    }

    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    // Its own Slider and the child value text are left for the visualizer to find.
    static AxisInputVisualizer Visualizer(Transform canvas, InputAction action)
    {
        // Adding the action to the asset lets Enable and Disable reach it and fixes its index:
        // pitch is 0 and canard 1.
        input.actionMap.actions.Add(action);
        var v = Child(action.name, canvas).AddComponent<AxisInputVisualizer>();
        v.gameObject.AddComponent<Slider>();
        Child("Value", v.transform).AddComponent<Text>();
        v.slider2 = Child("Mirror", v.transform).AddComponent<Slider>();
        v.label = Child("Label", v.transform).AddComponent<Text>();
        v.action = new InputActionReference { name = action.name, action = action };
        return v;
    }

    public static void Main()
    {
        Build();
        // The first frame runs Start on every component Build added, then Update on all.
        Engine.Frame();
        pitch.action.action.value = 0.8f;
        canard.action.action.parts["up"] = 0.25f;
        canard.action.action.parts["down"] = 1;
        // Setting a slider's value calls its listeners at once, before the next frame.
        ffb.slider.value = 12.9f;
        Engine.Frame();
        // The input object's parent is the canvas, so this prints the whole UI tree.
        Print(input.transform.parent, "");
        Console.WriteLine("UnityFFB force: " + UnityFFB.UnityFFB.instance.force);
        Copy(input.uiFFBDevices);
        Copy(input.uiUnsupportedDevices);
        // A disabled action reads as default before any processor runs, so the next frame's Update
        // reads zero for both actions.
        input.DisableActions();
        Engine.Frame();
        Console.WriteLine($"After Disable: {pitch.rawValue.text}, {canard.rawValue.text}");
    }

    static void Print(Transform t, string indent)
    {
        // Shows a Text's string, else a Slider's value, else only the name, since a null
        // concatenates as empty.
        Console.WriteLine(indent + t.gameObject.name + " " + (t.GetComponent<Text>()?.text ?? t.GetComponent<Slider>()?.value.ToString()));
        // Depth first, indented two more spaces per level.
        foreach (var child in t.children) Print(child, indent + "  ");
    }

    static void Copy(Transform list)
    {
        // Only the first item is copied, and the result is read back from the shared copy buffer.
        list.children[0].GetComponent<DeviceItem>().CopyDeviceInfo();
        Console.WriteLine("Copied:\n" + GUIUtility.systemCopyBuffer);
    }
}
