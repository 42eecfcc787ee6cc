/*
 * Turns touch input into aiming and firing. Awake registers OnTouched with the TouchBase, Update
 * pumps it each frame, and each touch point is converted to world space through the UI camera.
 * While a finger moves, HoldTouch shows the dotted aim line at the first ball, turned to the
 * clamped angle. On release, EndTouch stores the shot direction in the static dir, marks all balls
 * flying, hands them to BallManager and resets their per-shot state. Both ignore input while balls
 * or a prism shot are flying or any blocking game flag is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RadialSlider : MonoBehaviour
{
    public TouchBase touchBase;
    public Transform dotEmiter;

    Vector3 start_point;
    Vector3 end_point;

    /// <summary>
    /// Static, so the shot direction set by EndTouch can be read without a reference to this
    /// component.
    /// </summary>
    public static Vector2 dir;
    public static Vector2 dirPrism;
    public static Transform tran;
    private int angle;

    void Awake()
    {
        // touchBase has to be assigned before Awake runs, since it is used here.
        touchBase.RegistTouchFunc(OnTouched);
    }
    
    public void OnTouched(int index, TouchBase.TouchBaseType touchType, Vector3 touchPos)
    {
        Vector3 world = UIManager.Instance.uiCamera.ScreenToWorldPoint(touchPos);
        if (touchType == TouchBase.TouchBaseType.TouchStarted)
        {
            StartTouch(world);
        }
        else if (touchType == TouchBase.TouchBaseType.TouchMove)
        {
            HoldTouch(world);
        }
        else if (touchType == TouchBase.TouchBaseType.TouchFinished)
        {
            EndTouch(world);
        }
        
    }

    protected void Update()
    {
        touchBase.InvokeUpdate();
    }

    protected virtual void StartTouch(Vector3 pos)
    {
    }

    protected virtual void HoldTouch(Vector3 pos)
    {
        if (GamePlayer.Instance.IsFlying)
        {
            return;
        }
        if (BallManager.Instance.IsPrismFlying) 
        {
            return;
        }

        if (!GamePlayer.Instance.IsMoveToFirst || !TheSpeceBallData.isMoveFirst ||TheSpeceBallData.isRevice || TheSpeceBallData.isOver || TheSpeceBallData.isTeach || TheSpeceBallData.isLevel || TheSpeceBallData.isChar)
        {
            
            return;
        }

        // Shooting is off: the aim line shrinks to nothing over half a second and is then hidden.
        if (!TheSpeceBallData.isShoot)
        {
            dotEmiter.DOScale(new Vector3(0, 0, 0), 0.5f).onComplete = () =>
            {
                dotEmiter.gameObject.SetActive(false);
            };
            return;
        }

        // The aim line is moved to the first ball and scaled back to full size.
        dotEmiter.transform.position = GamePlayer.Instance.FirstBall.transform.position;
        dotEmiter.gameObject.SetActive(true);
        dotEmiter.transform.DOScale(new Vector3(1, 1, 1), 0.3f);

            start_point = GamePlayer.Instance.FirstBall.transform.position;
            end_point = pos;

            getAngle();

            //获得对应的度数
            dotEmiter.eulerAngles = new Vector3(0, 0, -angle + 90);



        
    }
  
    protected virtual void EndTouch(Vector3 pos)
	{

        if (GamePlayer.Instance.IsFlying)
        {
            return;
        }
        if (BallManager.Instance.IsPrismFlying)
        {
            return;
        }
        if (!GamePlayer.Instance.IsMoveToFirst || !TheSpeceBallData.isMoveFirst || TheSpeceBallData.isRevice ||TheSpeceBallData.isOver || TheSpeceBallData.isTeach || TheSpeceBallData.isLevel || TheSpeceBallData.isChar)
        {
            return;
        }

        // Pending entries in ListReciveEffect are dropped on each accepted release.
        if (BlockManager.Instance.ListReciveEffect.Count > 0)
        {
            BlockManager.Instance.ListReciveEffect.Clear();

        }


        if (!TheSpeceBallData.isShoot)
        {
            dotEmiter.DOScale(new Vector3(0, 0, 0), 0.5f).onComplete = () =>
            {
                dotEmiter.gameObject.SetActive(false);
            };

            return;
        }
        TheSpeceBallData.isSpeedUp = true;
        dotEmiter.DOScale(new Vector3(0, 0, 0), 0.3f).onComplete = () =>
        {
            dotEmiter.gameObject.SetActive(false);
        };
        
        Ball ball = GamePlayer.Instance.FirstBall;
        if (ball != null)
        {
            // Time scale returns to normal for the shot, and RemoveLine is reset to 0.
            Time.timeScale = 1;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("RemoveLine",0);
            // Unit direction from the first ball to the release point.
            dir = GetNormalDir(GamePlayer.Instance.FirstBall.transform.position, pos);
            // A release below or beside the first ball (0.2 or less on y) fires along the arrow,
            // clamped to 15..165 degrees like it.
            if (dir.y <= 0.2)
	        {
                start_point = ball.transform.position;
                end_point = pos;
                getAngle();
                dir = Quaternion.Euler(0, 0, -angle + 90) * Vector3.up;
	        }
            // State flags are set and FirstBall is cleared before AddBall. The resets then follow,
            // and SetMoveFirstState leaves IsMoveFirstBall set only on ListBall[0].
            TheSpeceBallData.isBorn = true;
            TheSpeceBallData.isMoveBlock = true;
            GamePlayer.Instance.PointPos = Vector3.zero;
            GamePlayer.Instance.SetFlyingState();
            GamePlayer.Instance.FirstBall = null;
            
            AddBall();
            GamePlayer.Instance.SetReboundNumState();
            GamePlayer.Instance.SetRoundYState();
            GamePlayer.Instance.SetMoveFirstState();
            
        }
    }

    /// <summary>
    /// 将所有球添加进入BallList
    /// </summary>
    
    public void AddBall()
    {
        // Appends each current ball to BallManager.BallList; the list is not cleared here.
        for (int i = 0; i < GamePlayer.Instance.ListBall.Count; i++)
        {
            BallManager.Instance.BallList.Add(GamePlayer.Instance.ListBall[i]);
        }
    }

    /// <summary>
    /// 向量
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="endPos"></param>
    /// <returns></returns>
    public   Vector3 GetNormalDir(Vector3 startPos, Vector3 endPos)
    {
        // Drops z before normalising. From (0,0) to (3,4) this gives (0.6,0.8), and equal points
        // give zero because Unity's normalized returns zero for tiny vectors.
        Vector3 newstartPos = new Vector3(startPos.x, startPos.y,0);
        Vector3 newstopPos = new Vector3(endPos.x, endPos.y,0);
        Vector3 dir = newstopPos - newstartPos;

        Vector3 normalDir = dir.normalized;

        return normalDir;
    }
    private void getAngle()
    {

        // 算度数
        angle = (int)GetDegree(end_point, start_point);
        if (angle > -31 && angle < 15)
        {
            angle = 15;
        }
        else if (angle > 165 || angle <= -31)
        {
            angle = 165;
        }
    }

    private double GetDegree(Vector2 _from, Vector2 _to)
    {
        // Degrees from -180 to 180, with the x difference reversed: 0 means _from lies left of
        // _to, 90 straight above it.
        return Mathf.Atan2(_from.y - _to.y, _to.x - _from.x) * 180 / System.Math.PI;
    }
}
