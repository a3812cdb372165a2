/*
 * Moves the camera in an orbit around a target object each physics step, at a set distance, pitch,
 * yaw and height plus a ground offset. Init stores the target and picks a preset. Any method can
 * later change the distance or offset. When the game manager reports farm mode, touch input
 * adjusts these values: two fingers pinch to zoom and one finger pans. Pan is clamped to a window
 * that widens as the camera zooms in. FarmCamera and CutCamera switch the distance between the
 * farm view and the saved view, and may advance the build guide.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraControl : MonoBehaviour
{
    public int m_CameraDis = 40; // 游戏大小

    private Vector3 m_CameraBeginPos; // 摄像机开始坐标
    private Vector3 m_PlayerBeginPos; // 主角开始坐标

    public CameraData beginCameraData = new CameraData(19.42f, 0, 49.1f, 5.5f, 100);
    public CameraData bigCameraData = new CameraData(45, 0f, 54.7f, 5.5f, 5);

    private GameObject targent; // 目标物体
    public float distance = 4.98f; // X轴距离
    public float mX = 180f; // 鼠标拖动后Y轴偏移
    public float mY = 15f; // 鼠标拖动后X轴偏移
    public float mHeight = 0.36f; //Y轴需要高一点
    private float m_CurDistance;

    public float OffsetX = 0;
    public float OffsetZ = -5;
    /// <summary>
    /// Home offset that CutCamera restores; it is also the centre of the pan window.
    /// </summary>
    private float cutOffsetX = 0;
    private float cutOffsetZ = -5;
    /// <summary>
    /// Pan offset saved when the last one-finger drag ended; the next drag adds to it.
    /// </summary>
    private float curOffsetX = 0;
    private float curOffsetZ = -5;

    public bool isNeedDamping = true; // 是否需要阻尼效果
    public float damping = 0.1f; // 临近移动速度

    public float scrollSpeed = 5f; // 缩放速度

    private float farmDistance = 96.8f;

    private Vector3 beginMovePos;
    private Vector3 pos1;
    private Vector3 pos2;
    private float curDistance;
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="targent"></param>
    public void Init(GameObject targent,int width = 0,int height = 0)
    {
        this.targent = targent;
        // Reset depends on this captured position, so it only gives a meaningful result after Init
        // has run.
        m_CameraBeginPos = transform.localPosition;

        var activeScene = SceneManager.GetActiveScene();
        if (activeScene.name == "StartUp")
        {
            BeginCamera();
        }
        else
        {
            //根据屏幕的大小调整镜头远近
            bigCameraData.distance = 3 * width - 6;
            //判断宽高比
            float a = Screen.height / (float)Screen.width;
            // Lerp clamps its t to the range 0 to 1, so the extra distance is between 0 and 3. A
            // height/width ratio of 1.7778 or less adds 0, and 2.1296 or more adds 3. For example,
            // width 10 gives 24, and on a ratio of 2.1667 the total becomes 27.
            float scale = Mathf.Lerp(0, 3f, (a - 1.7777778f) / 0.35185185f);
            bigCameraData.distance += scale;
            // Kept so CutCamera can return to this distance after leaving the farm view.
            m_CurDistance = bigCameraData.distance;
            BigCamera();

        }
    }

    /// <summary>
    /// 镜头归位
    /// </summary>
    public void Reset()
    {
        transform.localPosition = m_CameraBeginPos;
    }

    //开始时的镜头调整
    public void BeginCamera()
    {
        isNeedDamping = true;
        InitCamera(beginCameraData);
    }

    public void BigCamera()
    {
        isNeedDamping = true;
        InitCamera(bigCameraData);
    }

    public void InitCamera(CameraData cameraData)
    {
        distance = cameraData.distance;
        mX = cameraData.mX;
        mY = cameraData.mY;
        mHeight = cameraData.mHeight;
        damping = cameraData.damping;
    }


    void FixedUpdate()
    {
        if (targent != null)
        {
            Quaternion rotation = Quaternion.Euler(mY, mX, 0);
            //在世界坐标系中计算摄像机位置
            Vector3 culatePos = rotation * new Vector3(0.0f, 0.0f, -distance) + targent.transform.position + new Vector3(OffsetX, mHeight, OffsetZ);

            if (isNeedDamping)
            {
                // Time.deltaTime inside FixedUpdate is the fixed step, so the blend factor per
                // step is step times damping. For example, 0.02 times 5 gives 0.1. Any factor of 1
                // or more snaps at once because Lerp clamps it.
                transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * damping);
                transform.position = Vector3.Lerp(transform.position, culatePos, Time.deltaTime * damping);
            }
            else
            {
                transform.rotation = rotation;
                transform.position = culatePos;
            }


            if (Singleton.Instance.m_GameMgr.m_IsFarmModel)
            {
                //手机双指缩放
                if (Input.touchCount >= 2)
                {
                    // The pinch baseline is the two finger positions and the distance at the
                    // moment the second finger touches.
                    if (Input.GetTouch(1).phase == TouchPhase.Began)
                    {
                        pos1 = Input.GetTouch(0).position;
                        pos2 = Input.GetTouch(1).position;
                        curDistance = distance;
                    }
                }

                if (Input.touchCount >= 2)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                    {
                        // Spreading the fingers 100 pixels further apart than at the start lowers
                        // the distance by 30, which zooms in.
                        distance = curDistance - (Vector3.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position) - Vector3.Distance(pos1, pos2)) * 0.3f;
                    }
                }

                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        beginMovePos = Input.GetTouch(0).position;
                    }
                }

                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        // A drag of 100 pixels to the right lowers OffsetX by 5 from the saved
                        // value.
                        OffsetX = curOffsetX - (Input.GetTouch(0).position.x - beginMovePos.x) * 0.05f;
                        OffsetZ = curOffsetZ - (Input.GetTouch(0).position.y - beginMovePos.y) * 0.05f;
                    }
                }

                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        // Saving here lets the next drag continue from the offset after clamping.
                        curOffsetX = OffsetX;
                        curOffsetZ = OffsetZ;
                    }
                }



                //远近限制
                if (distance >= farmDistance)
                {
                    distance = farmDistance;
                }

                if (distance <= 20)
                {
                    distance = 20;
                }


                // t is 0 at the far limit of 96.8 and 1 at the near limit of 20. At full distance
                // the window collapses onto the home offset, which locks panning. At distance
                // 58.4, t is 0.5, so X stays within -9 to 9.
                float xMax = Mathf.Lerp(cutOffsetX, 18, (farmDistance - distance) / (farmDistance - 20));
                float xMin = Mathf.Lerp(cutOffsetX, -18, (farmDistance - distance) / (farmDistance - 20));
                if (OffsetX >= xMax)
                {
                    OffsetX = xMax;
                }
                if (OffsetX <= xMin)
                {
                    OffsetX = xMin;
                }


                // At t of 0.5 with the home Z of -5, Z is held between -15 and 9.
                float zMax = Mathf.Lerp(cutOffsetZ, 23, (farmDistance - distance) / (farmDistance - 20));
                float zMin = Mathf.Lerp(cutOffsetZ, -25, (farmDistance - distance) / (farmDistance - 20));
                if (OffsetZ >= zMax)
                {
                    OffsetZ = zMax;
                }
                if (OffsetZ <= zMin)
                {
                    OffsetZ = zMin;
                }
            }
        }
    }


    //大地图
    public void FarmCamera()
    {
        distance = farmDistance;
        // Runs only when the saved guide flag for step 6 is 1.
        if (PlayerPrefs.GetInt("BuildGuide" + 6, 0) == 1)
        {
            Singleton.Instance.m_GameMgr.m_BuildMgr.DoGuide();
            Singleton.Instance.m_GameMgr.m_BuildMgr.InitGuide(7, null, Singleton.Instance.m_GameMgr.m_BuildMgr.m_NextCanLevelUpBuild.gameObject);
            // Invoke finds the method by its name string, so renaming InitGuide would make this
            // call do nothing.
            Invoke("InitGuide", 1f);
        }
    }

    private void InitGuide()
    {
        Debug.Log("InitGuide");
        Singleton.Instance.m_GameMgr.m_BuildMgr.DoGuide();
        Singleton.Instance.m_GameMgr.m_BuildMgr.InitGuide(2, Singleton.Instance.m_GameMgr.m_BuildMgr.m_NextCanLevelUpBuild.gameObject, null);
    }

    //出农场
    public void CutCamera()
    {
        // Returns to the distance and offset computed in Init and drops the farm pan offset.
        distance = m_CurDistance;
        OffsetX = cutOffsetX;
        OffsetZ = cutOffsetZ;

        if (PlayerPrefs.GetInt("BuildGuide" + 8, 0) == 1)
        {
            Singleton.Instance.m_GameMgr.m_BuildMgr.DoGuide();
        }
    }


    /// <summary>
    /// Shifts the angle by one turn of 360 at most before clamping. For example, -400 becomes -40,
    /// which is then clamped to min and max.
    /// </summary>
    private float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
        {
            angle += 360;
        }
        if (angle > 360)
        {
            angle -= 360;
        }
        return Mathf.Clamp(angle, min, max);
    }
}
