/*
 * Tracks the ground objects tagged Road or NoEnergy that overlap this trigger, which sits on a
 * child of the player, and picks the one nearest the player. Player uses that pick to snap its
 * lane in PlayerRun and to block soul skills on NoEnergy ground.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayDownTrigger : MonoBehaviour
{
    /// <summary>
    /// Incremented and decremented with the list, but not read in this class.
    /// </summary>
    int landNum;//记录当前玩家脚下接触到的可落脚的地面个数
    public List<GameObject> curLands;//记录玩家下方地面的游戏物体
    public GameObject curLand;//记录当前游戏物体
    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        curLands = new List<GameObject>();
        // The parent is the player, whose position GetCurLand measures distances from.
        player = transform.parent.gameObject;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Road")||other.CompareTag("NoEnergy"))
        {
            landNum++;
            curLands.Add(other.gameObject);
            curLand = GetCurLand();
            // Landing back on the recorded soulLand clears isSoul, which turns lane snapping in
            // Player.PlayerRun back on.
            if(curLand == transform.parent.GetComponent<Player>().soulLand)
            {
                transform.parent.GetComponent<Player>().isSoul = false;
                transform.parent.GetComponent<Player>().soulLand = curLand;
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Road")||other.CompareTag("NoEnergy"))
        {
            landNum--;
            // Removes only one entry, matching the single Add made on enter.
            curLands.Remove(other.gameObject);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    public GameObject GetCurLand()
    {
            // When the list is empty the loop does not run, and the previous curLand is returned
            // unchanged.
            for (int i = 0; i < curLands.Count; i++)
            {
                if (i == 0)
                {
                    curLand = curLands[i];
                }
                // Replaces the pick only when it is strictly closer, so on equal distances the
                // earlier entry wins.
                if ((curLand.transform.position - player.transform.position).magnitude > (curLands[i].transform.position - player.transform.position).magnitude)
                {
                    curLand = curLands[i];
                }
            }        
        return curLand;
    }
}
