/*
 * Runs a patrolling enemy as a per-frame state machine. In go it sets the animator's Speed to 1.5
 * until a short forward raycast hits a Wall-tagged object, then switches to Look. In Look, Speed
 * drops to 0 and CheckDir picks a new heading from four fixed world-axis raycasts. Once the way
 * ahead is clear, UpdatePos snaps the enemy onto curLand's centre line and it returns to go. The
 * code only drives animator parameters; apart from that snap it never writes the position itself.
 * Die fires the death trigger once, and a static flag freezes every enemy's animator at the same
 * time.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public GameObject[] landPoints;
    /// <summary>
    /// Set by EnemyPointTrigger when a child collider enters a Road or NoEnergy trigger; UpdatePos
    /// uses it as the lane to align with, and skips the snap while it is null.
    /// </summary>
    public GameObject curLand;
    public float speed;   //敌人移动速度
    Animator animator;
    /// <summary>
    /// Latches after the Die trigger fires, because enemyState stays Die every frame and the
    /// trigger would otherwise be set again each frame.
    /// </summary>
    public bool isDied;
    /// <summary>
    /// Static, so one assignment (EnemyLongTrigger.FailedGame sets it) pauses all enemies; Update
    /// reapplies it every frame, so clearing it resumes animation.
    /// </summary>
    public static bool isEnemyPause;

    public enum EnemyState
    {
        Die,
        Look,
        go,
    }
    public EnemyState enemyState;

    void Start()
    {
        animator = GetComponent<Animator>();
        // Enemies start walking; the only way into Die is the Die() method.
        enemyState = EnemyState.go;


    }

    // Update is called once per frame
    void Update()
    {
        if (isEnemyPause)
        {
            animator.speed = 0;
        }
        else
            animator.speed = 1;
        // Look is checked before go, so a frame that finds the way clear also runs the go block
        // and restores speed 1.5 in that same frame.
        if (enemyState == EnemyState.Look)
        {
            speed = 0;
            SetMoveSpeed();
            // While still blocked this runs every frame, restarting both triggers' turning windows
            // each time.
            CheckDir();
            if (IsCanGo())
            {
                // Runs after the turn, so the snap axis is picked from the new facing.
                UpdatePos();
                enemyState = EnemyState.go;
            }
        }
        if (enemyState == EnemyState.go)
        {
            speed = 1.5f;
            SetMoveSpeed();
            if (IsCanGo() == false)
            {
                enemyState = EnemyState.Look;
            }

        }
        if (enemyState == EnemyState.Die && isDied == false)
        {
            GetComponent<Animator>().SetTrigger("Die");
            isDied = true;
        }
    }
    /// <summary>
    /// 判断当前是否可以前进
    /// </summary>
    /// <returns></returns>
    bool IsCanGo()
    {
        RaycastHit hitInfo;
        if (Physics.Raycast(transform.GetChild(2).position, transform.forward, out hitInfo, 0.395f))
        {
            if (hitInfo.transform.CompareTag("Wall"))
            {
                return false;
            }
            return true;
        }
        return true;
    }
    /// <summary>
    /// This and the next three checks apply the same test along fixed world axes over 0.5 units,
    /// independent of facing, so CheckDir can count open directions.
    /// </summary>
    bool IsCanFDir()
    {
        RaycastHit hitInfo;
        if (Physics.Raycast(transform.GetChild(2).position, Vector3.forward, out hitInfo, 0.5f))
        {
            if (hitInfo.transform.CompareTag("Wall"))
            {
                return false;
            }
            return true;
        }
        return true;
    }
    bool IsCanBDir()
    {
        RaycastHit hitInfo;
        if (Physics.Raycast(transform.GetChild(2).position, Vector3.back, out hitInfo, 0.5f))
        {
            if (hitInfo.transform.CompareTag("Wall"))
            {
                return false;
            }
            return true;
        }
        return true;
    }
    bool IsCanLDir()
    {
        RaycastHit hitInfo;
        if (Physics.Raycast(transform.GetChild(2).position, Vector3.left, out hitInfo, 0.5f))
        {
            if (hitInfo.transform.CompareTag("Wall"))
            {
                return false;
            }
            return true;
        }
        return true;
    }
    bool IsCanRDir()
    {
        RaycastHit hitInfo;
        if (Physics.Raycast(transform.GetChild(2).position, Vector3.right, out hitInfo, 0.5f))
        {
            if (hitInfo.transform.CompareTag("Wall"))
            {
                return false;
            }
            return true;
        }
        return true;
    }
    /// <summary>
    /// 看前检测方向
    /// </summary>
    public void CheckDir()
    {
        // Starts the turning window on both trigger children and resets child 4's material float
        // "chang" to 0.39 before a heading is chosen.
        transform.GetChild(3).GetComponent<EnemyLongTrigger>().StartTurning();
        transform.GetChild(4).GetComponent<MeshRenderer>().materials[0].SetFloat("chang", 0.39f);
        transform.GetChild(4).GetComponent<EnemyShortTrigger>().StartTurning();

        // num counts open world directions from 0 to 4; for 0 and 4 no branch changes the heading.
        int num = 0;
        if (IsCanFDir())
        {
            num++;
        }
        if (IsCanBDir())
        {
            num++;
        }
        if (IsCanLDir())
        {
            num++;
        }
        if (IsCanRDir())
        {
            num++;
        }

        if (num == 0)
        {
            return;
        }
        // With a single opening, face it: forward is 0°, right 90°, back 180°, left 270° around Y.
        if (num == 1)
        {
            if (IsCanFDir())
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
                return;
            }
            if (IsCanBDir())
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
                return;
            }
            if (IsCanLDir())
            {
                transform.eulerAngles = new Vector3(0, 270, 0);
                return;
            }
            if (IsCanRDir())
            {
                transform.eulerAngles = new Vector3(0, 90, 0);
                return;
            }

        }
        // Only corner pairs are handled, by taking the open side that is not straight behind.
        // Example: heading 180 with forward and left open turns to 270, because forward is behind.
        // Straight pairs such as forward plus back, or any heading not listed, keep the current
        // angle.
        if (num == 2)
        {
            if (IsCanFDir())
            {
                if (IsCanLDir())
                {
                    if (transform.eulerAngles == new Vector3(0, 180, 0))
                    {
                        transform.eulerAngles = new Vector3(0, 270, 0);
                        return;
                    }
                    if (transform.eulerAngles == new Vector3(0, 90, 0))
                    {
                        transform.eulerAngles = new Vector3(0, 0, 0);
                        return;
                    }
                }
                if (IsCanRDir())
                {
                    if (transform.eulerAngles == new Vector3(0, 180, 0))
                    {
                        transform.eulerAngles = new Vector3(0, 90, 0);
                        return;
                    }
                    if (transform.eulerAngles == new Vector3(0, 270, 0))
                    {
                        transform.eulerAngles = new Vector3(0, 0, 0);
                        return;
                    }
                }
            }
            if (IsCanBDir())
            {
                if (IsCanLDir())
                {
                    if (transform.eulerAngles == new Vector3(0, 0, 0))
                    {
                        transform.eulerAngles = new Vector3(0, 270, 0);
                        return;
                    }
                    if (transform.eulerAngles == new Vector3(0, 90, 0))
                    {
                        transform.eulerAngles = new Vector3(0, 180, 0);
                        return;
                    }
                }
                if (IsCanRDir())
                {
                    if (transform.eulerAngles == new Vector3(0, 0, 0))
                    {
                        transform.eulerAngles = new Vector3(0, 90, 0);
                        return;
                    }
                    if (transform.eulerAngles == new Vector3(0, 270, 0))
                    {
                        transform.eulerAngles = new Vector3(0, 180, 0);
                        return;
                    }
                }
            }
        }
        // At a three-way opening the enemy reverses. Example: heading 90 becomes 270. The exact
        // Vector3 comparisons rely on headings staying on these four angles.
        if (num == 3)
        {
            if (transform.eulerAngles == new Vector3(0, 0, 0))
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
                return;
            }
            if (transform.eulerAngles == new Vector3(0, 180, 0))
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
                return;
            }

            if (transform.eulerAngles == new Vector3(0, 90, 0))
            {
                transform.eulerAngles = new Vector3(0, 270, 0);
                return;
            }
            if (transform.eulerAngles == new Vector3(0, 270, 0))
            {
                transform.eulerAngles = new Vector3(0, 90, 0);
                return;
            }
        }
    }
    public void SetMoveSpeed()
    {
        // The animator parameter is the only place this speed takes effect.
        animator.SetFloat("Speed", speed);
    }
    public void DeBuffSlow()
    {
    }
    //接触角色后计时结束并初始化角色速度
    public void OnClearDeBuff(MeldaRex.Timer timer)
    {
        // Reapplies the current speed field to the animator's Speed parameter.
        GetComponent<Animator>().SetFloat("Speed", speed);
    }
    public void Die()
    {
        // Update picks this up on its next run and fires the death trigger once.
        enemyState = EnemyState.Die;

    }
    public void Deafs()
    {
        Debug.Log("123");
    }
    public void UpdatePos()
    {
        // Keeps the coordinate along the direction of travel and snaps the sideways one to the
        // lane. Example: facing forward at x 2.03 on a lane centred at x 2 moves to x 2, with z
        // unchanged.
        if (curLand)
        {
            if (transform.forward == Vector3.forward || transform.forward == Vector3.back)
            {
                transform.position = new Vector3(curLand.transform.position.x, transform.position.y, transform.position.z);
            }
            if (transform.forward == Vector3.left || transform.forward == Vector3.right)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, curLand.transform.position.z);

            }
        }

    }
}
