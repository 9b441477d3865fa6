/*
 * When the scene starts, fires the "Start" trigger on this object's Animator, waits 5.5 seconds,
 * then loads the scene at build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LogScene : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(LogSceneCoro());
    }


    public IEnumerator LogSceneCoro()
    {
        gameObject.GetComponent<Animator>().SetTrigger("Start");
        yield return new WaitForSeconds(5.5f);

        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }
}
