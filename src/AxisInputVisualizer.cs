using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Simple input control visualizer. Shows the value of an axis action on sliders and as text.
/// </summary>
public class AxisInputVisualizer : MonoBehaviour
{
    public InputActionReference action;

    public Slider slider;
    public Slider slider2;

    public Text rawValue;
    public Text label;

    // Start is called before the first frame update
    void Start()
    {
        // Falls back to components on this object when the fields are left empty in the inspector.
        if (!slider) slider = GetComponent<Slider>();
        if (!rawValue) rawValue = GetComponentInChildren<Text>();

        // Takes the second slash-separated part of the action name, so a name without a '/' throws
        // here.
        label.text = action.name.Split('/')[1];
    }

    // Update is called once per frame
    void Update()
    {
        var value = action.action.ReadValue<float>();
        slider.value = value;

        if (slider2 != null)
        {
            // The second slider shows the mirrored value, for example 0.4 becomes -0.4.
            slider2.value = value * -1;
        }

        rawValue.text = value.ToString();
    }
}
