// Stand-in for the UnityFFB force-feedback plug-in (native DirectInput on Windows). It drives no
// device: the host lists the devices and each device's axes, and the force is only kept.
using UnityEngine;

namespace UnityFFB;

public class UnityFFB : MonoBehaviour
{
    public static UnityFFB instance;
    public int force;
    public DeviceInfo[] devices = { };
    public DeviceAxisInfo[] axes = { };
    public readonly Dictionary<string, DeviceAxisInfo[]> deviceAxes = new(); // by guidInstance, from the host

    public UnityFFB() => instance = this;
    public void SelectDevice(string guidInstance) => axes = deviceAxes[guidInstance];
}

[Serializable]
public struct DeviceInfo { public string guidInstance, productName, instanceName; }

[Serializable]
public struct DeviceAxisInfo { public string name; }
