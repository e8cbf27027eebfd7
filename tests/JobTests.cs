/*
 * Each test rebuilds the example's scene with Program.Build and runs one Engine.Frame in the
 * constructor, because xUnit makes a new instance per test and Build resets the static engine and
 * device state. Tests then set raw action values or slider values the way the host would, and read
 * the results back through Program's static fields. Device lists are checked through each item's
 * Label child and through the text that CopyDeviceInfo leaves in the shared copy buffer.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

// One test a job, on the example's scene after its first frame.
public class JobTests
{
    readonly List<InputAction> actions;

    public JobTests()
    {
        Program.Build();
        Engine.Frame();
        // Actions are in Build's order: index 0 is pitch and index 1 is canard.
        actions = Program.input.actionMap.actions;
    }

    /// <summary>
    /// Every list item is expected to have a direct child named Label holding a Text.
    /// </summary>
    static string[] Labels(Transform list) => list.children.Select(c => c.Find("Label").GetComponent<Text>().text).ToArray();

    static string Copy(Transform list, int index)
    {
        list.children[index].GetComponent<DeviceItem>().CopyDeviceInfo();
        return GUIUtility.systemCopyBuffer;
    }

    [Fact]
    public void DeviceListShowsEachListWithItsLabels()
    {
        // The keyboard and the pedals are supported, and the pedals' device carries the name of
        // the layout it matched.
        Assert.Equal(new[] { "Keyboard", "RudderPedals" }, Labels(Program.input.uiDevices));
        Assert.Equal(new[] { "FFB Wheel - Wheel 1", "FFB Stick - Stick 1" }, Labels(Program.input.uiFFBDevices));
        Assert.Equal(new[] { "Acme - Throttle (HID)" }, Labels(Program.input.uiUnsupportedDevices));
    }

    [Fact]
    public void CopyPutsTheFFBDeviceWithItsOwnAxesElseTheDescription()
    {
        var copied = Copy(Program.input.uiFFBDevices, 1);
        // The selected stick's own X and Y axes follow its indented JSON, each block ending in a
        // blank line; the wheel's Steering must not appear.
        Assert.Contains("\"Stick 1\"\n}\n\n{\n  \"name\": \"X\"\n}\n\n{\n  \"name\": \"Y\"\n}\n\n", copied);
        Assert.DoesNotContain("Steering", copied);
        Assert.Contains("\"Rudder Pedals\"", Copy(Program.input.uiDevices, 1));
        Assert.Contains("\"Throttle\"", Copy(Program.input.uiUnsupportedDevices, 0));
    }

    [Fact]
    public void DisabledActionReadsZeroAndEnablingLogsTheOverrides()
    {
        actions[0].value = 0.8f;
        Program.input.DisableActions();
        // A disabled action returns default before its processors run, so the Canard mapping does
        // not turn it into -1.
        Assert.Equal(0, actions[0].ReadValue<float>());
        var log = new StringWriter();
        // Debug.Log writes to Console here, so redirecting Console captures the overrides logged
        // on enabling.
        Console.SetOut(log);
        Program.input.EnableActions();
        Assert.Contains("bindings", log.ToString());
        // Once enabled, the raw 0.8 passes the Canard processor: 0.8 * 2 - 1 = 0.6.
        Assert.Equal(0.6f, actions[0].ReadValue<float>());
    }

    [Fact]
    public void VisualizerShowsTheValueMirroredAndAsTextUnderItsName()
    {
        var v = Program.pitch;
        actions[0].value = 0.8f;
        actions[1].parts["down"] = 1;
        // With its mirror slider removed, the canard visualizer must still set its text during the
        // frame.
        Program.canard.slider2 = null;
        Engine.Frame();
        Assert.Same(v.GetComponent<Slider>(), v.slider);
        Assert.Same(v.transform.Find("Value").GetComponent<Text>(), v.rawValue);
        // The mirror slider shows the negated value, 0.6 becoming -0.6.
        Assert.Equal(("Pitch", 0.6f, -0.6f, "0.6"), (v.label.text, v.slider.value, v.slider2.value, v.rawValue.text));
        // With down at 1 and up left at 0, down minus up gives 1.
        Assert.Equal("1", Program.canard.rawValue.text);
    }

    [Theory]
    [InlineData(0, -1)]
    [InlineData(0.5, 0)]
    [InlineData(1, 1)]
    public void CanardProcessorMapsZeroToOneOntoMinusOneToOne(float value, float expected)
    {
        actions[0].value = value;
        Assert.Equal(expected, actions[0].ReadValue<float>());
    }

    [Theory]
    [InlineData(1, 0, -1)]
    [InlineData(0, 1, 1)]
    [InlineData(1, 1, 0)]
    public void SplitCanardReadsDownMinusUpWithClampedMagnitude(float up, float down, float expected)
    {
        actions[1].parts["up"] = up;
        actions[1].parts["down"] = down;
        // The magnitude is 1 in every case, even when both parts are pressed and the value cancels
        // to 0.
        Assert.Equal((expected, 1f), (actions[1].ReadValue<float>(), actions[1].GetControlMagnitude()));
    }

    [Fact]
    public void ForceSliderShowsItsValueAndSetsTheTruncatedForce()
    {
        // Setting the value calls the slider's listeners at once, so no frame is needed.
        Program.ffb.slider.value = 12.9f;
        // 12.9 becomes 12: the force is truncated toward zero, not rounded.
        Assert.Equal(("12.9", 12), (Program.ffb.label.text, UnityFFB.UnityFFB.instance.force));
    }
}
