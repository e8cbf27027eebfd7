/*
 * Builds a device list at startup. It first registers each JSON layout found in the
 * InputDeviceConfigs folder under streaming assets. It then creates one DeviceItem panel from a
 * Resources prefab for each input system device, each UnityFFB device and each unsupported device
 * description, parenting the panels under the three containers. Finally it enables the action
 * asset, which EnableActions and DisableActions also toggle later.
 */
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Layouts;
using UnityEngine.InputSystem.LowLevel;
using UnityFFB;

/// <summary>
/// Lists currently available devices. Lets you enable and disable inputs.
/// Useful to check if your device is recognized.
/// </summary>
public class InputTest : MonoBehaviour
{
    public InputActionAsset actionMap;

    InputDevice[] devices;
    InputDeviceDescription[] unsupportedDevices;
    InputDevice debugDevice;

    InputEventTrace trace;

    public Transform uiDevices;
    public Transform uiFFBDevices;
    public Transform uiUnsupportedDevices;
    // Start is called before the first frame update
    void Start()
    {
        // Directory.EnumerateFiles throws if the folder is missing; each matched file is read
        // whole and passed as one layout definition.
        var files = Directory.EnumerateFiles(Path.Combine(Application.streamingAssetsPath,"InputDeviceConfigs"), "*.json");
        foreach(var file in files)
        {
            var json = File.ReadAllText(file);
            InputSystem.RegisterLayout(json);
        }
        // The prefab must carry a DeviceItem component, or the GetComponent calls below return
        // null and the setters throw.
        var prefab = Resources.Load<GameObject>("DeviceItem");
        if(uiDevices)
        {
            foreach(var device in InputSystem.devices)
            {
                var go = Instantiate(prefab);
                var device_item = go.GetComponent<DeviceItem>();
                device_item.Device = device;
                go.transform.parent = uiDevices;
            }

            // Force-feedback panels are built only when uiDevices is set, but they are parented
            // under uiFFBDevices.
            foreach(var device in UnityFFB.UnityFFB.instance.devices)
            {
                var go = Instantiate(prefab);
                var device_item = go.GetComponent<DeviceItem>();
                device_item.FFBDevice = device;
                go.transform.parent = uiFFBDevices;
            }
        }

        if(uiUnsupportedDevices)
        {
            // These are descriptions of devices that no registered layout matched; they are listed
            // after the layouts from disk are registered.
            var descriptions = InputSystem.GetUnsupportedDevices();
            foreach(var description in descriptions)
            {
                var go = Instantiate(prefab);
                var device_item = go.GetComponent<DeviceItem>();
                device_item.DeviceDescription = description;
                go.transform.parent = uiUnsupportedDevices;
            }
        }

        EnableActions();
    }

    /// <summary>
    /// Enables the action asset and logs its binding overrides
    /// </summary>
    public void EnableActions()
    {
        actionMap.Enable();
        // The overrides are only written to the log, not stored.
        var json = actionMap.SaveBindingOverridesAsJson();
        Debug.Log(json);

    }
    /// <summary>
    /// Disables the action asset
    /// </summary>
    public void DisableActions()
    {
        actionMap.Disable();
    }
}
