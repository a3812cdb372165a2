/*
 * Moves one animated dog around the grid on its own timer using coroutines. Start waits 3 seconds,
 * then DogRun tries a random direction once per second until the scene allows the move, turns the
 * dog and picks a random target cell along that axis. Update then eases the transform toward the
 * target. On arrival it switches to idle and clears isMove, which makes DogRun start the cycle
 * again and stop itself.
 */
using UnityEngine;
using System.Collections.Generic;
public class DogMove : MonoBehaviour
{
    bool isMove;
    Animator dogAni;
    bool isRun;
    Vector2Xy m_CurXy = new Vector2Xy();
    Vector3 TargetPos;
    InputType dogRotion = InputType.Up;
    void Start()
    {
        dogAni = transform.GetComponent<Animator>();
        isMove = false;
        isRun = false;
        // Started by name so the string-based StartCoroutine and StopCoroutine calls in DogRun can
        // manage these coroutines.
        StartCoroutine("_Dogmove");
    }
    System.Collections.IEnumerator _Dogmove()
    {
        yield return new WaitForSeconds(3);
        StartCoroutine("DogRun");
    }
    System.Collections.IEnumerator DogRun()
    {
        bool dirbool = true;
        while (dirbool)
        {
            Debug.Log("1");


            m_CurXy = Singleton.Instance.m_SceneBuild.ConvertPosToXy(this.transform.localPosition);
            InputType mInput = InputType.None;
            // Index 0 to 3 maps to Up, Down, Right and Left; a blocked direction keeps the loop
            // running, and another is tried after the 1 s wait.
            int index = UnityEngine.Random.Range(0, 4);
            switch (index)
            {
                case 0:
                    mInput = InputType.Up;
                    break;
                case 1:
                    mInput = InputType.Down;
                    break;
                case 2:
                    mInput = InputType.Right;
                    break;
                case 3:
                    mInput = InputType.Left;
                    break;
            }
            if (Singleton.Instance.m_SceneBuild.IsCanMove(m_CurXy, mInput))
            {
                switch (index)
                {
                    case 0:
                        mInput = InputType.Up;
                        this.transform.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    case 1:
                        mInput = InputType.Down;
                        this.transform.localEulerAngles = new Vector3(0, 180, 0);
                        break;
                    case 2:
                        mInput = InputType.Right;
                        this.transform.localEulerAngles = new Vector3(0, 90, 0);
                        break;
                    case 3:
                        mInput = InputType.Left;
                        this.transform.localEulerAngles = new Vector3(0, -90, 0);
                        break;
                }
                dirbool = false;
                // MovePos gives a position along the chosen direction, and the dog then goes a
                // random 1 to n cells of that distance. Up and Down change x; Right and Left
                // change y. For example, from (2,5) going Up with MovePos at (6,5), n is 4 and
                // Random.Range(1, 5) picks 1 to 4, so 3 gives (5,5).
                TargetPos = Singleton.Instance.m_SceneBuild.MovePos(m_CurXy, mInput, 0);
                Vector2Xy _targetPos = Singleton.Instance.m_SceneBuild.ConvertPosToXy(TargetPos);
                
                if (mInput == InputType.Up)
                {
                    int initvalue = Mathf.Abs(_targetPos.x - m_CurXy.x);
                    int _value = UnityEngine.Random.Range(1, initvalue + 1);
                    _targetPos = new Vector2Xy(m_CurXy.x + _value, m_CurXy.y);
                    TargetPos = Singleton.Instance.m_SceneBuild.ConvertXyToPos(_targetPos);
                }
                else if (mInput == InputType.Down)
                {
                    int initvalue = Mathf.Abs(_targetPos.x - m_CurXy.x);
                    int _value = UnityEngine.Random.Range(1, initvalue + 1);
                    _targetPos = new Vector2Xy(m_CurXy.x - _value, m_CurXy.y);
                    TargetPos = Singleton.Instance.m_SceneBuild.ConvertXyToPos(_targetPos);
                }
                else if (mInput == InputType.Right)
                {
                    int initvalue = Mathf.Abs(_targetPos.y - m_CurXy.y);
                    int _value = UnityEngine.Random.Range(1, initvalue + 1);
                    _targetPos = new Vector2Xy(m_CurXy.x, m_CurXy.y + _value);
                    TargetPos = Singleton.Instance.m_SceneBuild.ConvertXyToPos(_targetPos);
                }
                else if (mInput == InputType.Left)
                {
                    int initvalue = Mathf.Abs(_targetPos.y - m_CurXy.y);
                    int _value = UnityEngine.Random.Range(1, initvalue + 1);
                    _targetPos = new Vector2Xy(m_CurXy.x, m_CurXy.y - _value);
                    TargetPos = Singleton.Instance.m_SceneBuild.ConvertXyToPos(_targetPos);
                }           
            }
            // The wait also runs after a successful pick, so moving starts one second later.
            yield return new WaitForSeconds(1);

        }
        
        isMove = true;
        dogAni.Play("run");
        while (true)
        {
            // Polls every frame until Update clears isMove, then schedules a new cycle that begins
            // with the 3-second wait and stops this coroutine.
            if (!isMove)
            {
                Debug.Log("not run");
                StartCoroutine("_Dogmove");
                StopCoroutine("DogRun");
            }
            yield return new WaitForEndOfFrame();
        }
    }



    void Update()
    {
        if (isMove)
        {
            // Lerping from the current position with factor deltaTime covers a fixed fraction of
            // the remaining gap each frame, so the dog slows as it nears the target; the 0.2
            // threshold ends the move.
            transform.localPosition = Vector3.Lerp(transform.localPosition, TargetPos, 1 * Time.deltaTime);
            if (Vector3.Distance(transform.localPosition, TargetPos) <= 0.2)
            {
                Debug.Log("get ok");
                dogAni.Play("idle");
                // Update(0) applies the idle clip at once instead of on the next animator step.
                dogAni.Update(0);
                isMove = false;
            }

        }
        
    }
}
