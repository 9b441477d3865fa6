using UnityEngine;
using UnityEngine.UI;

public class Talking : MonoBehaviour
{
    private float time;//时间
    bool active;
    public string talk;
    static Talking speaker;//正在显示气泡的敌人
    // Start is called before the first frame update
    void Start()
    {
        active = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Only enemies in the current stage talk, because the grandparent's index + 1 matches
        // curStage. They stay silent while paused or dead.
        if (transform.parent.parent.GetSiblingIndex() + 1 == MyGameManager.instance.curStage && Player.isPause == false && GetComponent<Enemy>().enemyState != Enemy.EnemyState.Die)
        {
            if (active)
            {
                // Cycle: hidden from 0 to 10 s, shown from 10 to 15 s, then the timer resets. The
                // bubble first appears 10 s after the stage starts and lasts 5 s.
                if (time < 10)
                {
                    HideTalking();
                    time += Time.deltaTime;
                    return;
                }
                if (time >= 10 && time < 15)
                {
                    ActiveTalking();
                    time += Time.deltaTime;
                    return;
                }
                HideTalking();
                time = 0;
                return;

            }
        }
        else
        {
            HideTalking();
            time = 0;
            return;
        }
    }

    public void ActiveTalking()
    {
        speaker = this;
        UIManager.instance.talkingUI.transform.GetChild(0).GetComponent<Text>().text = talk;

        // The bubble is anchored 1 unit above the enemy, converted to screen space.
        Vector3 position = Camera.main.WorldToScreenPoint(new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z));
        UIManager.instance.talkingUI.transform.position = new Vector3(position.x, position.y, 0);
        UIManager.instance.OpenMistakeUI();
    }
    public void HideTalking()
    {
        // Hides the shared bubble by moving it far off-screen. Only the enemy that last showed it
        // hides it (any enemy once that one is gone with its scene), so the others don't
        // overwrite it.
        if (speaker != null && speaker != this) return;
        UIManager.instance.talkingUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(3000f, 3000f);
        UIManager.instance.CloseMistakeUI();
    }
}
