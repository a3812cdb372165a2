/*
 * A mutable integer grid coordinate. It is a class, so copies of a reference share one instance.
 */
using UnityEngine;
using UnityEngine.Events;

public class Vector2Xy
{
    public int x;
    public int y;

    public Vector2Xy(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
    public Vector2Xy()
    {
    }

}
