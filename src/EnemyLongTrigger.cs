/*
 * Acts as the vision trigger of an enemy; Enemy.CheckDir reaches it as child 3. It keeps the Wall
 * colliders inside it in addObjs, and sets the material float "chang" from the distance to the
 * nearest wall. A Player-parented collider, or one whose parent is an Enemy in the Die state,
 * starts FailedGame when no wall stands closer. FailedGame marks failure, pauses the game and
 * every enemy, swaps the BGM, shows sibling child 5, sets the failure text and calls GameOver a
 * second later. isTurn, held for 0.5 s by StartTurning, suppresses detection while walls are
 * present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyLongTrigger : MonoBehaviour
{

    //记录检测到的砖块
    public bool isTurn; 
    /// <summary>
    /// Only Wall objects are added; objs_Wall and objs_Player are later assigned this same list, so
    /// their swaps reorder addObjs itself.
    /// </summary>
    public List<GameObject> addObjs; 
    public List<GameObject> objs_Wall; 
    public List<GameObject> objs_Player; 
    GameObject obj_Wall; 
    GameObject obj_Player;
    bool isPlayer;


    private void OnTriggerEnter(Collider other)
    {

        if (other.transform.CompareTag("Wall"))
        {
            addObjs.Add(other.gameObject);
      

        }
    }
    IEnumerator FailedGame()
    {
        MyGameManager.instance.isFailed = true;
        MyGameManager.instance.GamePause();
        Enemy.isEnemyPause = true;
        //关闭检测警示
        MyGameManager.instance.Audio.GetComponent<AudioManager>().StartBGM(2);
        // Turning the collider off stops further trigger callbacks after failure.
        GetComponent<BoxCollider>().enabled = false;
        transform.parent.GetChild(5).gameObject.SetActive(true);
        if (isPlayer)
        {
            UIManager.instance.gameFailedUI.transform.GetChild(2).GetComponent<Text>().text = "很遗憾，你被巡逻者发现了\r\n不妨再认真观察一下\r\n欢迎你再次挑战！";
        }
        else
        {
            UIManager.instance.gameFailedUI.transform.GetChild(2).GetComponent<Text>().text = "很遗憾，巡逻者被惊动了\r\n不妨再认真观察一下\r\n欢迎你再次挑战！";

        }
        // Counts unscaled time, so the one-second delay before GameOver does not depend on
        // Time.timeScale.
        yield return new WaitForSecondsRealtime(1f);
        MyGameManager.instance.GameOver();
    }
    private void OnTriggerStay(Collider other)
    {

        if (other.transform.CompareTag("Wall"))
        {
            objs_Wall = addObjs;
            if (objs_Wall.Count > 1)
            {
                // One pass swaps any nearer wall into index 0, leaving the nearest there without
                // fully sorting. Example: distances 3,1,2 become 1,3,2 after i = 1, and i = 2
                // keeps them, so obj_Wall ends as the wall at distance 1.
                for (int i = 1; i < objs_Wall.Count; i++)
                {
                    if ((objs_Wall[0].transform.position - transform.position).magnitude > (objs_Wall[i].transform.position - transform.position).magnitude)
                    {
                        obj_Wall = objs_Wall[i];
                        objs_Wall[i] = objs_Wall[0];
                        objs_Wall[0] = obj_Wall;
                    }
                    else
                    {
                        obj_Wall = objs_Wall[0];
                    }

                }
            }
            else
            {
                obj_Wall = other.gameObject;
            }
            Vector2 pos = new Vector2(gameObject.transform.position.x - obj_Wall.transform.position.x, gameObject.transform.position.z - obj_Wall.transform.position.z);
            // Half the horizontal distance to the nearest wall, less 0.05; a wall 3 units away
            // gives 1.45.
            GetComponent<MeshRenderer>().materials[0].SetFloat("chang", (pos.magnitude / 2) - 0.05f);
        }


        //判断是否看到玩家
        if (other.transform.parent && (other.transform.parent.CompareTag("Player") || (other.transform.parent.CompareTag("Enemy") && other.transform.parent.GetComponent<Enemy>().enemyState == Enemy.EnemyState.Die)))//捕获到玩家或小偷尸体
        {
            // This list holds walls, so obj_Player ends as the nearest wall. The check below fires
            // only when the target is at or nearer than that wall, the turning window is closed
            // and no failure has already happened.
            objs_Player = addObjs;
            if (objs_Player.Count > 0)
            {
                if (objs_Player.Count > 1)
                {
                    for (int i = 1; i < objs_Player.Count; i++)
                    {
                        if ((objs_Player[0].transform.position - transform.position).magnitude > (objs_Player[i].transform.position - transform.position).magnitude)
                        {
                            obj_Player = objs_Player[i];
                            objs_Player[i] = objs_Player[0];
                            objs_Player[0] = obj_Player;
                        }
                        else
                        {
                            obj_Player = objs_Player[0];
                        }

                    }
                }
                else
                {
                    obj_Player = objs_Player[0];
                }
                if ((other.transform.position - transform.position).magnitude <= (obj_Player.transform.position - transform.position).magnitude && isTurn == false && MyGameManager.instance.isFailed == false)
                {
                    if (other.transform.parent.CompareTag("Player"))
                    {
                        isPlayer = true;
                    }
                    else
                    {
                        isPlayer = false;
                    }
                    StartCoroutine(FailedGame());
                }
            }
            else if (MyGameManager.instance.isFailed == false)
            {
                //游戏失败
                if (other.transform.parent.CompareTag("Player"))
                {
                    isPlayer = true;
                }
                else
                {
                    isPlayer = false;
                }
                // With no walls inside, nothing blocks sight, so failure starts at once without
                // consulting isTurn.
                StartCoroutine(FailedGame());
            }
        }

    }
    private void OnTriggerExit(Collider other)
    {
        if (other.transform.CompareTag("Wall"))
        {

            // When a wall leaves, chang is set to 1 and the wall is dropped from the list.
            GetComponent<MeshRenderer>().materials[0].SetFloat("chang", 1f);
            addObjs.Remove(other.gameObject);
         
        }
    }
    public void StartTurning()
    {
        // Each call starts its own coroutine, so overlapping calls each clear isTurn 0.5 scaled
        // seconds after their own start.
        StartCoroutine(Turning());
    }
    IEnumerator Turning()
    {
        isTurn = true;
        yield return new WaitForSeconds(0.5f);
        isTurn = false;
    }
}
