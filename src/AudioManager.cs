/*
 * Plays background music from AudioSources on child objects, picked by child position, and lets
 * the player toggle silence. Start plays child 0 and turns on a fade-in: each frame Update moves
 * child 0's volume toward 1. ChangeSilence flips isSilence, swaps which of the first two children
 * of UIManager.AudioBtns is shown, and stops or restarts child 0. StartBGM plays nothing while
 * silent.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public bool isSilence;
    public bool isStartBgm;
    void Start()
    {
        StartBGM(0);
        isStartBgm = true;
        // instance is set only in Start, after the music starts.
        instance = this;
    }

    void Update()
    {
        if (isStartBgm)
        {
            // Each frame closes a deltaTime share of the gap to full volume. At 60 fps, deltaTime
            // is about 0.0167, so starting from 0 the volume reaches about 0.63 after one second.
            transform.GetChild(0).GetComponent<AudioSource>().volume = Mathf.Lerp(transform.GetChild(0).GetComponent<AudioSource>().volume, 1, Time.deltaTime * 1f);
        }
    }

    public void ChangeSilence()
    {
        if(isSilence == false)
        {
            isSilence = true;
            // Clearing isStartBgm halts the fade in Update while muted.
            isStartBgm = false;
            UIManager.instance.AudioBtns.transform.GetChild(0).gameObject.SetActive(false);
            UIManager.instance.AudioBtns.transform.GetChild(1).gameObject.SetActive(true);
            // Only child 0 is stopped; it is the music that Update fades.
            transform.GetChild(0).GetComponent<AudioSource>().Stop();
        }
        else if(isSilence == true)
        {
            isSilence = false;
            UIManager.instance.AudioBtns.transform.GetChild(0).gameObject.SetActive(true);
            UIManager.instance.AudioBtns.transform.GetChild(1).gameObject.SetActive(false);
            StartBGM(0);
            isStartBgm = true;
        }
    }
    public void StartBGM(int i)
    {
        if(isSilence == false)
        {
            // Values 0 to 6 play the child with the same index. Any other value plays nothing.
            switch (i)
            {
                case 0:
                    transform.GetChild(0).GetComponent<AudioSource>().Play();
                    break;
                case 1:
                    transform.GetChild(1).GetComponent<AudioSource>().Play();

                    break;
                case 2:
                    transform.GetChild(2).GetComponent<AudioSource>().Play();

                    break;
                case 3:
                    transform.GetChild(3).GetComponent<AudioSource>().Play();

                    break;
                case 4:
                    transform.GetChild(4).GetComponent<AudioSource>().Play();

                    break;
                case 5:
                    transform.GetChild(5).GetComponent<AudioSource>().Play();
                    break;
                case 6:
                    transform.GetChild(6).GetComponent<AudioSource>().Play();

                    break;
            }
        }


    }
}
