/*
 * Drives the player character from joystick events: the listeners set isMoveStart and the last
 * axis values, OnMove turns and runs the player, and Update eases the animator's Blend value back
 * to zero when the player is idle. Movement depends on the active scene: build index 1 allows free
 * turning, while other scenes snap to four world directions, and in scene 2 PlayerRun also aligns
 * the player with the nearest ground from the PlayDownTrigger on child 2. The soul skills create
 * the soul prefab and swap places with it, and the tool methods hide a box or thunder object at y
 * -40 and drop it back at the player's position. Most skill methods end by clearing
 * MyGameManager.isClick.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Fetched in Start; its speed is set to 0 while isPause is true.
    /// </summary>
    Animator animator;
    public bool isMoveStart;

    /// <summary>
    /// 暂停标志，可用于暂停游戏运行
    /// </summary>
    public static bool isPause;

    /// <summary>
    /// 玩家身上的2个分身
    /// </summary>
    private GameObject soul1;
    private GameObject soul2;
    /// <summary>
    /// False until the first separation; later separations destroy the previous soul1 instead of
    /// recording soulLand again.
    /// </summary>
    bool hasSoul;//第一个分身创建标注

    /// <summary>
    /// 怪物数量
    /// </summary>
    public static int enemyNum;

    public GameObject killPoint;

    public ETCJoystick eTCJoystick;

    enum Dir
    {
        F,
        R,
        L,
        B
    }
    Dir dir;

    enum PlayerAnimStatue
    {
        Idle,
        Run
    }
    PlayerAnimStatue playerAnimStatue;


    /// <summary>
    /// 获得的道具数据信息
    /// </summary>
    public GameObject getBoxTool;//判断玩家是否获得了木箱道具
    public GameObject getThunderTool;//判断玩家是否获得了雷电道具
    /// <summary>
    /// 加速度
    /// </summary>
    public float accelerateSpeed;
    public float decelerateSpeed;
    public float targetSpeed;
    /// <summary>
    /// Last joystick axes; Update treats the player as idle when both are 0 or when the stick is
    /// released.
    /// </summary>
    float xAxis;
    float yAxis;
    public float curSpeedBlend;
    public bool isHasBox;
    public bool isHasThunder;
    int speedBlend;
    /// <summary>
    /// Set by the fuse skill and cleared by PlayDownTrigger on reaching soulLand; while it is true,
    /// PlayerRun skips lane snapping.
    /// </summary>
    public bool isSoul;//分身是否在土地上
    public GameObject soulLand;//分身落地的土地信息
    /// <summary>
    /// 角色移动方向
    /// </summary>
    public float H;
    public float V;

    // Start is called before the first frame update
    void Start()
    {
        animator = transform.GetComponent<Animator>();
        enemyNum = 0;
        //绑定UI里摇杆的操控监听函数
        eTCJoystick.onMoveSpeed.AddListener(OnMoveSpeed);
        eTCJoystick.onMove.AddListener(OnMove);
        eTCJoystick.onMoveStart.AddListener(OnMoveStart);
        eTCJoystick.onMoveEnd.AddListener(OnMoveEnd);

        // Hashes the parameter name once so the per-frame SetFloat calls avoid string lookups.
        speedBlend = Animator.StringToHash("Blend");
    }

    // Update is called once per frame
    void Update()
    {
        if (isPause)
        {
            animator.speed = 0;
        }
        else
        {
            animator.speed = 1;
        }

        // && binds tighter than ||, so this reads as (no axis input) or (stick released).
        if(xAxis == 0 && yAxis == 0 || !isMoveStart)
        {
            targetSpeed = 0;
            // Eases toward 0: with decelerateSpeed 5 at 60 fps, t is about 0.083, so a Blend of 5
            // drops to about 4.58 the next frame; Lerp clamps t at 1, so large values snap
            // straight to 0.
            curSpeedBlend = Mathf.Lerp(curSpeedBlend, targetSpeed, Time.deltaTime * decelerateSpeed);
            animator.SetFloat(speedBlend, curSpeedBlend);
        }
        
    }
    #region 摇杆

    /// <summary>
    /// 摇杆开始触碰时调用
    /// </summary>
    void OnMoveStart()
    {
        isMoveStart = true;

    }

    /// <summary>
    /// 摇杆不触碰时调用
    /// </summary>
    void OnMoveEnd()
    {
        isMoveStart = false;
    }

    /// <summary>
    /// 摇杆触碰时一直调用
    /// </summary>
    void OnMove(Vector2 arg0)
    {
        //判断角色是否在目前场景能移动
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (arg0.x != 0 || arg0.y != 0)
            {
                xAxis = arg0.x;
                yAxis = arg0.y;

                // Looks at a point offset by the stick vector in the xz plane, so the player faces
                // the stick direction with no tilt.
                transform.LookAt(transform.position + new Vector3(arg0.x, 0, arg0.y));

                targetSpeed = 5;
                curSpeedBlend = Mathf.Lerp(curSpeedBlend, targetSpeed, Time.deltaTime * accelerateSpeed);
                animator.SetFloat(speedBlend, curSpeedBlend);


            }
        }
        else if (isMoveStart == true)//只有在摇杆拨动时才响应
        {
            xAxis = arg0.x;
            yAxis = arg0.y;
            // Picks the dominant axis: (0.6, -0.8) gives B, and ties go to the x axis; a zero
            // component on the dominant axis calls neither TurnTo nor PlayerRun.
            if (Mathf.Abs(arg0.x) >= Mathf.Abs(arg0.y))
            {
                if (arg0.x > 0)
                {
                    TurnTo(Dir.R);
                    PlayerRun();
                }
                if (arg0.x < 0)
                {
                    TurnTo(Dir.L);
                    PlayerRun();
                }
            }
            else if (Mathf.Abs(arg0.x) < Mathf.Abs(arg0.y))
            {
                if (arg0.y > 0)
                {
                    TurnTo(Dir.F);
                    PlayerRun();
                }
                if (arg0.y < 0)
                {
                    TurnTo(Dir.B);
                    PlayerRun();
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// 判断前方是否可移动
    /// </summary>
    bool IsCanWalk()
    {
        RaycastHit raycastHit;
        // Casts 0.5 units ahead from 0.2 above the pivot; only a first hit tagged Wall or
        // WallMagic returns false, and no hit returns true.
        if (Physics.Raycast(transform.position + new Vector3(0, 0.2f, 0), transform.forward, out raycastHit, 0.5f))
        {
            if (raycastHit.transform.gameObject.CompareTag("Wall") || raycastHit.transform.gameObject.CompareTag("WallMagic"))
            {
                return false;
            }
            else
            {
                return true;
            }

        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// 视角初始化
    /// </summary>
    void TurnTo(Dir _dir)
    {
        // Snaps facing to a world axis and records it in dir.
        switch (_dir)
        {
            case Dir.R:
                transform.LookAt(transform.position + Vector3.right);
                dir = Dir.R;
                break;
            case Dir.L:
                transform.LookAt(transform.position + Vector3.left);
                dir = Dir.L;
                break;
            case Dir.F:
                transform.LookAt(transform.position + Vector3.forward);
                dir = Dir.F;
                break;
            case Dir.B:
                transform.LookAt(transform.position + Vector3.back);
                dir = Dir.B;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 角色动画状态设置
    /// </summary>
    void ChangePlayerAnimSta(PlayerAnimStatue _playerAnimStatue)
    {
        playerAnimStatue = _playerAnimStatue;
        switch (playerAnimStatue)
        {
            case PlayerAnimStatue.Idle:
                animator.SetTrigger("Idle");
                break;
            case PlayerAnimStatue.Run:
                animator.SetTrigger("Run");
                break;
        }
    }
    /// <summary>
    /// 角色运行
    /// </summary>
    void PlayerRun()
    {
        //运行时角色运动速度
        if(SceneManager.GetActiveScene().buildIndex == 2)
        {
            targetSpeed = 5;
            curSpeedBlend = Mathf.Lerp(curSpeedBlend, targetSpeed, Time.deltaTime * accelerateSpeed);
            animator.SetFloat(speedBlend, curSpeedBlend);

            //实现角色在2D平台中能够自动落在地面，而不是卡住
            if (!isSoul)
            {
                // Unity's Vector3 == compares within a small tolerance, and TurnTo leaves forward
                // on a world axis, so one of these two branches matches.
                if (transform.forward == Vector3.forward || transform.forward == Vector3.back)
                {
                    // Moving along z, x is set to the nearest ground's x to keep the player
                    // centered on that row of tiles; the next branch does the same for z when
                    // moving along x.
                    transform.position = new Vector3(transform.GetChild(2).GetComponent<PlayDownTrigger>().GetCurLand().transform.position.x, transform.position.y, transform.position.z);
                }
                if (transform.forward == Vector3.right || transform.forward == Vector3.left)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, transform.GetChild(2).GetComponent<PlayDownTrigger>().GetCurLand().transform.position.z);
                }
            }
        }
    }
    /// <summary>
    /// 角色停止
    /// </summary>
    void PlayerStop()
    {

    }

    #region 摇杆相关
    void OnMoveSpeed(Vector2 arg0)
    {

    }
    #endregion

    /// <summary>
    /// 释放分身技能函数入口
    /// </summary>
    public void ReleaseSeparationSkill()
    {
        StartCoroutine(SeparationSoulCoro());
    }

    /// <summary>
    /// 释放分身技能
    /// </summary>
    IEnumerator SeparationSoulCoro()
    {
        // On ground tagged NoEnergy, shows a warning for 1.5 s instead of casting.
        if (transform.GetChild(2).GetComponent<PlayDownTrigger>().GetCurLand().tag == "NoEnergy")
        {
            UIManager.instance.OpenWarnUI();
            UIManager.instance.warnText.GetComponent<UnityEngine.UI.Text>().text = "此处无能量可用，无法施展分身术";
            UIManager.instance.warnText.GetComponent<Animator>().SetTrigger("Pop");
            yield return new WaitForSeconds(1.5f);
            UIManager.instance.CloseWarnUI();
        }
        else
        {
            MyGameManager.instance.Audio.GetComponent<AudioManager>().StartBGM(4);

            animator.SetTrigger("Soul");
            // Waits 0.4 s after starting the Soul animation before creating the soul.
            yield return new WaitForSeconds(0.4f);
            if (hasSoul == true)
            {
                Destroy(soul1);
            }
            else
            {
                // Only the first cast records soulLand; later casts keep it and only replace the
                // soul object.
                soulLand = transform.GetChild(2).GetComponent<PlayDownTrigger>().GetCurLand();
            }
            soul1 = Instantiate(GetComponent<PlayerTools>().soul, transform.position, Quaternion.identity);
            UIManager.instance.SeparationUI();
            hasSoul = true;
        }
        // Runs after either branch finishes, so isClick stays set during the 1.5 s warning or the
        // 0.4 s cast.
        MyGameManager.instance.isClick = false;
    }

    /// <summary>
    /// 释放融合技能
    /// </summary>
    public void ReleaseFuseSkill()
    {
        StartCoroutine(FuseSkillCoro());
    }
    /// <summary>
    /// 释放融合技能协程
    /// </summary>
    IEnumerator FuseSkillCoro()
    {
        if (transform.GetChild(2).GetComponent<PlayDownTrigger>().GetCurLand().tag == "NoEnergy")
        {
            UIManager.instance.OpenWarnUI();
            UIManager.instance.warnText.GetComponent<UnityEngine.UI.Text>().text = "!!!此处无能量可用，无法施展分身术";
            UIManager.instance.warnText.GetComponent<Animator>().SetTrigger("Pop");
            yield return new WaitForSeconds(1.5f);
            UIManager.instance.CloseWarnUI();
        }
        else 
        {
            MyGameManager.instance.Audio.GetComponent<AudioManager>().StartBGM(4);

            animator.SetTrigger("Soul");
            // Set before the teleport so the lane snapping in PlayerRun does not pull the player
            // back until PlayDownTrigger sees soulLand again.
            isSoul = true;
            yield return new WaitForSeconds(0.4f);

            // Needs soul1 from an earlier separation: a new soul is left at the player's spot and
            // the player jumps to the old soul, so the two swap places.
            soul2 = Instantiate(GetComponent<PlayerTools>().soul, transform.position, Quaternion.identity);

            // autoSyncTransforms is a global physics flag; it is set back to true right after the
            // move, so other code runs with syncing on.
            Physics.autoSyncTransforms = false;
            transform.position = soul1.transform.position;
            Physics.autoSyncTransforms = true;

            Destroy(soul1);
            // The soul just left behind becomes soul1, so the next fuse swaps with it.
            soul1 = soul2;
        }
        MyGameManager.instance.isClick = false;
    }
    /// <summary>
    /// 释放冰道具函数
    /// </summary>
    public void ReleaseIceSkill()
    {
        // Unlike the other skill methods, this one leaves MyGameManager.isClick unchanged.
        Instantiate(GetComponent<PlayerTools>().iceTool, transform.position, Quaternion.identity);
    }
    /// <summary>
    /// 拾取雷电道具函数
    /// </summary>
    public void GetThunderTool()
    {
        animator.SetTrigger("PutDown");

        // Picking up hides the tool by moving it to y -40, keeping x and z; ReleaseThunderSkill
        // puts it back at the player's position.
        getThunderTool.transform.position = new Vector3(getThunderTool.transform.position.x, -40, getThunderTool.transform.position.z);
        UIManager.instance.GetThunderUI();

        // Sets the button to its child 0 sprite.
        UIManager.instance.SetThunderBtn.GetComponent<UnityEngine.UI.Image>().sprite = UIManager.instance.SetThunderBtn.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite;

        isHasThunder = true;

        MyGameManager.instance.isClick = false;
    }

    /// <summary>
    /// 释放雷道具函数
    /// </summary>
    public void ReleaseThunderSkill()
    {
        getThunderTool.transform.position = transform.position;

        isHasThunder = false;

        UIManager.instance.LoseThunderUI();

        animator.SetTrigger("PutDown");

        MyGameManager.instance.isClick = false;
    }

    /// <summary>
    /// 获得木箱的函数
    /// </summary>
    public void GetBoxTool()
    {
        animator.SetTrigger("PutDown");

        // Hides the box at y -40; ReleaseBoxSkill later drops it at the player's position.
        getBoxTool.transform.position = new Vector3(getBoxTool.transform.position.x, -40, getBoxTool.transform.position.z);

        // Switches the button from the child 1 sprite set by BoxTool to the child 0 sprite.
        UIManager.instance.SetBoxBtn.GetComponent<UnityEngine.UI.Image>().sprite = UIManager.instance.SetBoxBtn.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite;

        isHasBox = true;

        MyGameManager.instance.isClick = false;
    }

    /// <summary>
    /// 释放木箱的函数
    /// </summary>
    public void ReleaseBoxSkill()
    {
        getBoxTool.transform.position = transform.position;

        // Clearing this flag lets BoxTool's trigger exit hide the box UI again.
        isHasBox = false;

        UIManager.instance.LoseBoxUI();

        animator.SetTrigger("PutDown");

        MyGameManager.instance.isClick = false;
    }
    /// <summary>
    /// 切换步数函数
    /// </summary>
    public void ChangeStepSkill()
    {
        UIManager.instance.stepChangeUI.SetActive(true);
    }
}
