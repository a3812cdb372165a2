using UnityEngine;

/// <summary>
/// Moves localPosition from begin to end (or back when reversed) over costTime seconds, then calls the
/// onEnd given to Play.
/// </summary>
public class TweenPosition : Tween
{
    protected override void Apply(Vector3 value)
    {
        transform.localPosition = value;
    }
}
