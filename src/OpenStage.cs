/*
 * Acts as a scene singleton, set in Awake, that rotates the camera skybox every frame and toggles
 * parts of the level hierarchy. Each method locates the current level and stage from
 * MyGameManager.curLevel and curStage, which are 1-based. Under a stage, child 0 is the ground,
 * and children 2, 3 and 4 are the objects turned on by ActiveDestina, ActiveNpc and ActiveEnv.
 * CurStageLandGoUp expects the ground tiles to be inactive below ground, which is the state
 * CurStageLandGoDownAndActive leaves them in.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenStage : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is only valid after this component has awoken; a second instance
    /// would replace the first.
    /// </summary>
    public static OpenStage instance;

    public Transform level; //当前关
    public Transform stage; //当前卡
    public Transform land;//控制当前卡地面

    /// <summary>
    /// Holds a working copy of the skybox material's _Rotation value and is refreshed every frame.
    /// </summary>
    private float skyRota;//天空盒角度

    /// <summary>
    /// Amount added to the skybox rotation each frame, not each second.
    /// </summary>
    public float speed; //旋转速度

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //实现天空盒旋转
        skyRota = Camera.main.GetComponent<Skybox>().material.GetFloat("_Rotation");
        // The step is not scaled by deltaTime, so the turn rate follows the frame rate; for
        // example, speed 0.1 at 60 fps adds 6 per second, and at 30 fps adds 3.
        Camera.main.GetComponent<Skybox>().material.SetFloat("_Rotation", skyRota + speed);
    }

    /// <summary>
    /// 生成当前关的所有关卡（跳关）
    /// </summary>
    public void ActiveCurStage()
    {
        // Converts the 1-based numbers to child indices: curLevel 2 and curStage 3 select level
        // child 1 and stage child 2.
        level = MyGameManager.instance.levels.transform.GetChild(MyGameManager.instance.curLevel - 1);
        stage = level.transform.GetChild(MyGameManager.instance.curStage - 1);

        //生成当前关本身及前面的关卡并屏蔽其余关卡
        for (int i = 0; i < level.transform.childCount; i++)
        {
            // GetChild(i).GetSiblingIndex() is i, so this compares the 1-based stage number with
            // curStage; with curStage 3, stages 1 to 3 are shown and stage 4 and later are hidden.
            if (level.transform.GetChild(i).GetSiblingIndex() + 1 <= MyGameManager.instance.curStage)
            {
                level.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                level.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 模拟生成关卡
    /// </summary>
    public void SelectLevel()
    {
        level = MyGameManager.instance.levels.transform.GetChild(MyGameManager.instance.curLevel - 1);
        stage = level.transform.GetChild(MyGameManager.instance.curStage - 1);

        //生成当前关本身及前面的关卡并屏蔽其余关卡
        for (int i = 0; i < level.transform.childCount; i++)
        {
            if (level.transform.GetChild(i).GetSiblingIndex() + 1 <= MyGameManager.instance.curStage)
            {
                level.transform.GetChild(i).gameObject.SetActive(true);
                // Earlier stages have their child 2 hidden, so only the current stage keeps the
                // object that ActiveDestina turns on.
                if(level.transform.GetChild(i).GetSiblingIndex() + 1 < MyGameManager.instance.curStage)
                {
                    level.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
                }
            }
            else
            {
                level.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        // Turns on every child of the current stage at once, including the ground, NPCs and
        // environment.
        for(int i = 0; i < stage.transform.childCount; i++)
        {
            stage.transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 隐藏当前关卡的所有内容
    /// </summary>
    public void HideStageAll()
    {
        level = MyGameManager.instance.levels.transform.GetChild(MyGameManager.instance.curLevel - 1);
        stage = level.transform.GetChild(MyGameManager.instance.curStage - 1);

        // The loop bound counts the same transform as stage, so every child of the current stage
        // is hidden.
        for (int i = 0;i < level.transform.GetChild(MyGameManager.instance.curStage - 1).childCount;i++)
        {
            stage.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 当前关关卡地面归位并下沉隐藏
    /// </summary>
    public void CurStageLandGoDownAndActive()
    {
        level = MyGameManager.instance.levels.transform.GetChild(MyGameManager.instance.curLevel - 1);
        stage = level.transform.GetChild(MyGameManager.instance.curStage - 1);
        // The stage's first child is treated as the parent of the ground tiles.
        land = stage.transform.GetChild(0);

        for (int i = 0; i < land.transform.childCount; i++)
        {
            // Keeps x and z and sends each tile to y -10, the start point that CurStageLandGoUp
            // tweens up from.
            land.transform.GetChild(i).position = new Vector3(land.transform.GetChild(i).position.x, -10f, land.transform.GetChild(i).position.z);
            land.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Leaves the parent active while its tiles are hidden, so the coroutine can later enable
        // the tiles one by one.
        land.gameObject.SetActive(true);
    }

    /// <summary>
    /// 当前关卡地面按照顺序从地下移动到场景上
    /// </summary>
    public void CurStageLandGoUp(float fastRate, float nextTime, out float time)
    {
        level = MyGameManager.instance.levels.transform.GetChild(MyGameManager.instance.curLevel - 1);
        stage = level.transform.GetChild(MyGameManager.instance.curStage - 1);
        land = stage.transform.GetChild(0);
        // Estimated total duration, returned to the caller. With 5 tiles, nextTime 0.2 and
        // fastRate 0.5 it gives 1.5 s, while the last tween actually starts at 0.8 s and ends at
        // 1.3 s.
        time = land.childCount * nextTime + fastRate;
        StartCoroutine(CurStageLandGoUpCoro(fastRate, nextTime));
    }
    IEnumerator CurStageLandGoUpCoro(float fastRate, float nextTime)
    {
        // Runs before the first yield, so it resolves the same stage as the caller did.
        level = MyGameManager.instance.levels.transform.GetChild(MyGameManager.instance.curLevel - 1);
        stage = level.transform.GetChild(MyGameManager.instance.curStage - 1);
        land = stage.transform.GetChild(0);

        for (int i = 0; i < land.transform.childCount; i++)
        {
            land.transform.GetChild(i).gameObject.SetActive(true);
            
            // Tweens world y to -0.5 over fastRate seconds; when fastRate is longer than nextTime,
            // the tiles' rises overlap.
            land.transform.GetChild(i).DOMoveY(-0.5f, fastRate);

            // Staggers the tiles: tile i starts rising i * nextTime seconds after the first.
            yield return new WaitForSeconds(nextTime);
        }
    }

    public void ActiveDestina()
    {
        MyGameManager.instance.levels.transform.GetChild(MyGameManager.instance.curLevel - 1).GetChild(MyGameManager.instance.curStage - 1).GetChild(2).gameObject.SetActive(true);
    }

    public void ActiveNpc()
    {
        // Shows the stage's child 3 together with the player object.
        MyGameManager.instance.levels.transform.GetChild(MyGameManager.instance.curLevel - 1).GetChild(MyGameManager.instance.curStage - 1).GetChild(3).gameObject.SetActive(true);
        MyGameManager.instance.player.SetActive(true);
    }

    public void ActiveEnv()
    {
        MyGameManager.instance.levels.transform.GetChild(MyGameManager.instance.curLevel - 1).GetChild(MyGameManager.instance.curStage - 1).GetChild(4).gameObject.SetActive(true);
    }
}
