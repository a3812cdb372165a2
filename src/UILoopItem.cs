/*
 * Holds the index, GameObject and data payload of one list item. UpdateItem and Data set them, and
 * subclasses may override the virtual members, whose base SetSelected does nothing.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class UILoopItem : MonoBehaviour
{
    [System.NonSerialized]
    public int itemIndex;
    [System.NonSerialized]
    public GameObject itemObject;       //item的GameObject

    private object data;                //item的数据

    public void UpdateItem(int index, GameObject item)
    {
        itemIndex = index;
        itemObject = item;
    }

    public virtual void Data(object data)
    {
        this.data = data;
    }

    public virtual object GetData()
    {
        return this.data;
    }

    public virtual void SetSelected(bool selected)
    {
    }
}
