/*
 * Registers an input processor that rescales a float control value linearly before actions read
 * it.
 */
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// 0..1 -> -1..1
/// </summary>
public class CanardProcessor : InputProcessor<float>
{
    [RuntimeInitializeOnLoadMethod]
    static void Initialize()
    {
        InputSystem.RegisterProcessor<CanardProcessor>();
    }

    public override float Process(float value, InputControl control)
    {
        // With 0 as input the result is -1; 0.5 gives 0.
        return 2 * value - 1;
    }
}
