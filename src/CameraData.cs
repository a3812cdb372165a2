/// <summary>
/// Camera follow settings; the field defaults are overwritten by the constructor, which is the only
/// one.
/// </summary>
public class CameraData
{
    /// <summary>
    /// 目标和相机的相对距离
    /// </summary>
    public float distance = 4.98f;

    /// <summary>
    /// x轴方向偏移
    /// </summary>
    public float mX = 180f;

    /// <summary>
    /// y轴方向偏移
    /// </summary>
    public float mY = 15f;

    /// <summary>
    /// 目标和相机的绝对高度
    /// </summary>
    public float mHeight = 2f;

    /// <summary>
    /// 相机移动到指定位置的时间
    /// </summary>
    public float damping = 5f;

    public CameraData(float distance,
    float mX,
    float mY,
    float mHeight,
    float damping)
    {
        this.distance = distance;
        this.mX = mX;
        this.mY = mY;
        this.mHeight = mHeight;
        this.damping = damping;
    }
}
