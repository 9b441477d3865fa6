/*
 * Runs as a trigger on a guard's view cone and rechecks what the cone touches on every physics
 * step. OnTriggerEnter and OnTriggerExit keep addObjs as the list of overlapping walls.
 * OnTriggerStay reorders that list so the wall whose centre is nearest sits first. It uses that
 * wall to set the cone's material length and to decide whether a seen player or dead guard stands
 * behind it; if not, it starts FailedGame. StartTurning opens a short window in which no sighting
 * fails the game while any wall is tracked.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Trigger on a guard's view cone. It tracks the walls it overlaps, shortens the cone's material
/// toward the nearest wall, and fails the game when the player, or a dead guard (state Die), is seen
/// with no nearer wall in between.
/// </summary>
public class EnemyShortTrigger : MonoBehaviour
{
    /// <summary>
    /// Set for half a second by Turning. While it is true, a sighting can fail the game only when
    /// addObjs is empty.
    /// </summary>
    public bool isTurn;
    /// <summary>
    /// Only objects tagged Wall are added or removed, so this list never holds the player or a
    /// guard.
    /// </summary>
    public List<GameObject> addObjs;
    /// <summary>
    /// Once OnTriggerStay runs, this refers to the same list object as addObjs, so the swaps made
    /// through it reorder addObjs itself.
    /// </summary>
    public List<GameObject> objs_Wall;
    /// <summary>
    /// This is also pointed at addObjs, so its nearest entry is a wall, and that wall is what the
    /// sighting test measures against.
    /// </summary>
    public List<GameObject> objs_Player;
    private GameObject obj_Wall;
    private GameObject obj_Player;
    /// <summary>
    /// Chooses which failure text FailedGame shows. It is written just before each StartCoroutine
    /// call.
    /// </summary>
    private bool isPlayer;
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag("Wall"))
        {
            addObjs.Add(other.gameObject);
        }
    }
    /// <summary>
    /// Sets isFailed first so later OnTriggerStay calls do not start a second copy. Disabling the
    /// BoxCollider stops further trigger callbacks from this cone. The parent's sixth child is
    /// activated, one of two fixed messages chosen by isPlayer goes into the failure UI's third
    /// child, and GameOver follows one second later.
    /// </summary>
    IEnumerator FailedGame()
    {
        MyGameManager.instance.isFailed = true;
        Enemy.isEnemyPause = true;
        MyGameManager.instance.GamePause();
        MyGameManager.instance.Audio.GetComponent<AudioManager>().StartBGM(2);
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
        // Waits in unscaled time, so it still elapses when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(1f);
        MyGameManager.instance.GameOver();
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.transform.CompareTag("Wall"))
        {
            // Assigns the reference, not a copy, so the sorting below rearranges addObjs.
            objs_Wall = addObjs;
            if (objs_Wall.Count > 1)
            {
                // One pass swaps any nearer wall into slot 0 by comparing transform centres, and
                // afterwards obj_Wall equals slot 0 whichever branch ran last. For distances [5,
                // 3, 4], i=1 swaps to [3, 5, 4] and i=2 keeps 3.
                for (int i = 1; i < objs_Wall.Count; i++)
                {
                    if ((objs_Wall[0].transform.position - this.transform.position).magnitude >
                        (objs_Wall[i].transform.position - this.transform.position).magnitude)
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
                // With one tracked wall, the wall being touched is used directly.
                obj_Wall = other.gameObject;
            }
            // Measures on the XZ plane only, so a difference in height is ignored.
            Vector2 pos = new Vector2(this.gameObject.transform.position.x - obj_Wall.transform.position.x, 
                this.gameObject.transform.position.z - obj_Wall.transform.position.z);
            // Sets the length to half the distance minus 0.05. A wall centre 3 to the side and 4
            // ahead gives 5/2 - 0.05 = 2.45.
            GetComponent<MeshRenderer>().materials[0].SetFloat("chang", (pos.magnitude/2-0.05f));
        }
        // Matches when the collider's parent is tagged Player, or is tagged Enemy and its Enemy is
        // in state Die. The parent is null-checked before each tag test.
        if ((other.transform.parent != null && other.transform.parent.CompareTag("Player"))
            || (other.transform.parent != null && other.transform.parent.CompareTag("Enemy") && other.transform.parent.GetComponent<Enemy>().enemyState == Enemy.EnemyState.Die))
        {
            objs_Player = addObjs;
            // When walls are tracked, a sighting counts only if the target is no farther than the
            // nearest wall centre.
            if (objs_Player.Count > 0)
            {
                if (objs_Player.Count > 1)
                {
                    for (int i = 1; i < objs_Player.Count; i++)
                    {
                        if ((objs_Player[0].transform.position - this.transform.position).magnitude >
                            (objs_Player[i].transform.position - this.transform.position).magnitude)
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
                // A tie in distance counts as seen. isTurn or an earlier failure suppresses the
                // sighting.
                if ((other.transform.position - this.transform.position).magnitude <= 
                    (obj_Player.transform.position - this.transform.position).magnitude && !isTurn && !MyGameManager.instance.isFailed)
                {
                    if (other.transform.parent != null && other.transform.parent.CompareTag("Player"))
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
            else
            {
                // With no walls tracked, only isFailed stops the failure here; isTurn is not
                // consulted.
                if (!MyGameManager.instance.isFailed)
                {
                    if (other.transform.parent != null && other.transform.parent.CompareTag("Player"))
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
            
        }
    }

    /// <summary>
    /// Any wall that leaves resets chang to 1, even if other walls remain. The next OnTriggerStay
    /// with a wall sets it again.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.transform.CompareTag("Wall"))
        {
            GetComponent<MeshRenderer>().materials[0].SetFloat("chang", 1);
            addObjs.Remove(other.gameObject);
        }
    }

    /// <summary>
    /// Opens a window of 0.5 seconds in scaled time. If two calls overlap, the first coroutine to
    /// finish sets isTurn back to false.
    /// </summary>
    public void StartTurning()
    {
        StartCoroutine(Turning());
    }
    IEnumerator Turning()
    {
        isTurn = true;
        yield return new WaitForSeconds(0.5f);
        isTurn = false;
    }
}
