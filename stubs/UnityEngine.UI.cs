// Stand-in for Unity's UI: a Text and a Slider, drawn nowhere.
namespace UnityEngine.UI;

public class Text : MonoBehaviour { public string text; }

public class Slider : MonoBehaviour
{
    float _value;
    public readonly SliderEvent onValueChanged = new();
    public float value { get => _value; set { _value = value; onValueChanged.ForEach(call => call(value)); } }
}

public class SliderEvent : List<Action<float>>
{
    public void AddListener(Action<float> call) => Add(call);
}
