using UnityEngine;
using UnityEngine.UI;

public class FFBTest : MonoBehaviour
{
    public Text label;
    public Slider slider;

    // Start is called before the first frame update
    void Start()
    {
        // From here on, every slider change sends a new force to the shared UnityFFB instance.
        slider.onValueChanged.AddListener(OnValueChanged);
    }

    public void OnValueChanged(float value)
    {
        label.text = value.ToString();
        // The cast truncates toward zero, so 12.9 becomes a force of 12.
        UnityFFB.UnityFFB.instance.force =(int) value;
    }
}
