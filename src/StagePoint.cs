/*
 * When an object whose parent is tagged Player enters, ends the stage: it pauses the game, changes
 * the music, sets MyGameManager flags, shows the pass UI, and destroys itself two seconds later.
 */
using UnityEngine;

public class StagePoint : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.parent && other.transform.parent.CompareTag("Player"))
        {

            //关卡结束后音乐转化
            MyGameManager.instance.GamePause();
            // Turning the collider off keeps a second contact from re-running the stage end during
            // the two seconds before destruction.
            GetComponent<BoxCollider>().enabled = false;

            MyGameManager.instance.Audio.GetComponent<AudioManager>().StartBGM(1);

            MyGameManager.instance.openADIndex = 4;
            //不进入下一关
            MyGameManager.instance.isEnterNextLevel = false;
            MyGameManager.instance.isDirectorSelect = false;
            UIManager.instance.PassStageUI();
            MyGameManager.instance.Pass();
            //隐藏掉挡板
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            //生成围观群众
            gameObject.transform.GetChild(1).gameObject.SetActive(true);
            // Invokes the method by its name string, so renaming DestoryDes breaks this silently;
            // destroying the object also removes the children toggled just above.
            Invoke("DestoryDes", 2);
        }
    }


    private void DestoryDes()
    {
        Destroy(gameObject);
    }
}
