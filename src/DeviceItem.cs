/*
 * Fills one panel's label from one of three sources: an input device, a force-feedback device from
 * UnityFFB, or a description of an unsupported device. The property setters may run before Start,
 * while the label is still null, so Start writes the label again from whichever field was set.
 * CopyDeviceInfo puts the same item's details on the system clipboard as JSON.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Layouts;


using UnityEngine.UI;
using UnityFFB;
using UnityEngine.InputSystem.Controls;

/// <summary>
/// Lives on a panel prefab and displays information about an <see cref="InputDevice"/>
/// </summary>
public class DeviceItem : MonoBehaviour {
    InputDevice device;
    InputDeviceDescription deviceDescription;

    bool isFFBDevice = false;
    DeviceInfo ffbDevice;

    Text label;
    
    // Start is called before the first frame update
    void Start(){
        // The prefab needs a child named Label with a Text component, or this line throws.
        label = transform.Find("Label").GetComponent<Text>();
        
        // A set Device wins; otherwise the isFFBDevice flag chooses between force-feedback info
        // and a plain description.
        if(device != null)
        {
            label.text = device.name;
        } else {
            // device description
            if(isFFBDevice)
            {
                label.text = ffbDevice.productName + " - " + ffbDevice.instanceName;
            }
            else
            {
                label.text = deviceDescription.manufacturer + " - " + deviceDescription.product + " (" + deviceDescription.interfaceName + ")";
            }           
        }
    }

    /// <summary>
    /// Set this device and update this item's display
    /// </summary>
    public InputDevice Device {
        get {
            return device;
        }
        set {
            device = value;
            // Keeping the description lets CopyDeviceInfo copy it for supported devices too.
            deviceDescription = device.description;

            if(label)
            {
                label.text = device.name;
            }
        }
    }

    /// <summary>
    /// Set this device and update this panel
    /// </summary>
    public DeviceInfo FFBDevice {
        get {
            return ffbDevice;
        }
        set {
            ffbDevice = value;
            // The flag is never cleared, so once an FFB device is set, both the label and the copy
            // use it.
            isFFBDevice = true;

            if(label)
            {
                label.text = ffbDevice.productName + " - " + ffbDevice.instanceName;
            }
        }
    }

    /// <summary>
    /// Set this device and update this panel
    /// </summary>
    public InputDeviceDescription DeviceDescription {
        get {
            return deviceDescription;
        }
        set {
            deviceDescription = value;
            
            if(label)
            {
                label.text = deviceDescription.manufacturer + " - " + deviceDescription.product + " (" + deviceDescription.interfaceName + ")";
            }
        }
    }

    public void CopyDeviceInfo()
    {
        if(isFFBDevice)
        {
            // The device is selected by its instance guid before the shared instance's axes are
            // read and serialized below.
            UnityFFB.UnityFFB.instance.SelectDevice(ffbDevice.guidInstance);
            string toCopy = JsonUtility.ToJson(ffbDevice, true);
            toCopy+="\n\n";
            // Each axis becomes its own pretty-printed JSON block, separated from the next by a
            // blank line.
            foreach(DeviceAxisInfo axisInfo in UnityFFB.UnityFFB.instance.axes)
            {
                toCopy+= JsonUtility.ToJson(axisInfo, true);
                toCopy+="\n\n";
            }

            GUIUtility.systemCopyBuffer = toCopy;
        }
        else {
            // Used both for supported devices, through the description stored by the Device
            // setter, and for unsupported descriptions.
            GUIUtility.systemCopyBuffer = deviceDescription.ToJson();
        }
    }
}
