/*
 * Combines two axis parts into one float: up is negated and added to down, so up 1 with down 0
 * gives -1, down 1 gives 1, and both fully pressed give 0. Magnitude adds the parts without
 * negation and clamps the sum to 0..1.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Layouts;
using UnityEngine.InputSystem.Utilities;

[DisplayStringFormat("{up}+{down}")]
public class SplitCanardComposite : InputBindingComposite<float>
{
    [InputControl(layout = "Axis")]
    public int up;
    [InputControl(layout = "Axis")]
    public int down;

    public override float ReadValue(ref InputBindingCompositeContext context)
    {
        var upValue = context.ReadValue<float>(up) * -1f;
        var downValue = context.ReadValue<float>(down);
        return upValue + downValue;
    }

    public override float EvaluateMagnitude(ref InputBindingCompositeContext context)
    {
        // Unlike ReadValue, up is not negated here, so pressing both parts gives magnitude 1.
        var upValue = context.ReadValue<float>(up);
        var downValue = context.ReadValue<float>(down);
        return Mathf.Clamp01(upValue+downValue);
    }

    static SplitCanardComposite()
    {
        // Ensure the composite gets registered for types we need it to work with.
        InputSystem.RegisterBindingComposite<SplitCanardComposite>();
    }

    /// <summary>
    /// Calling this empty static method at load runs the static constructor, which registers the
    /// composite.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void Init()
    {
        // Prevent the auto-removal of unused classes.
    }
}
