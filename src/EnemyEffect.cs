/*
 * Shows a one-off paint splash: one of five sprites is picked at random, Init tints it, and the
 * object destroys itself when its Paint clip ends.
 */
using UnityEngine;

public class EnemyEffect : MonoBehaviour
{
    private SpriteRenderer image;

    private void Awake()
    {
        image = Gutil.FindChirdInParent("Image", transform).GetComponent<SpriteRenderer>();
        image.sprite = Gutil.GetUISpriteByPath("Sprite/Effect/paint0" + Random.Range(1, 6));
        Destroy(gameObject, GetComponent<Animation>()["Paint"].length);
    }

    public void Init(Color color)
    {
        image.color = color;
    }
}
