using UnityEngine;

/// <summary>
/// Changes localScale from begin to end (or back when reversed) over costTime seconds, then calls the
/// onEnd given to Play.
/// </summary>
public class TweenScale : Tween
{
    protected override void Apply(Vector3 value)
    {
        transform.localScale = value;
    }
}
