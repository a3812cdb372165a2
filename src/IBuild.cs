/*
 * Abstract MonoBehaviour that requires Init, OnUpdate and ShowInfo from subclasses.
 */
using UnityEngine;

public abstract class IBuild : MonoBehaviour
{
    public abstract void Init();

    public abstract void OnUpdate();

    public abstract void ShowInfo();
}
