using UnityEngine;
using UnityEngine.UI;

public class LoadText : MonoBehaviour {
    float num = 0;
    public int speed;
    public bool isStart;
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        StartCount();
    }



    public void StartCount() {

        // Setting isStart restarts the count from 0 on the next frame.
        if (isStart) {
            num = 0;
            isStart = false;
        }


        // Counts at speed percent per second. With speed 40, 80% is reached after 2 s.
        if (num < 80) {
            num += Time.deltaTime * speed;
            GetComponent<Text>().text = num.ToString("F0") + "%";
        }
        else {
            // Past 80 the count goes on to 100 only while isLoadFinish is false. Once it is true the
            // label holds its last value.
            if (MyGameManager.instance.isLoadFinish == false) {
                if (num < 100) {
                    num += Time.deltaTime * speed;
                    GetComponent<Text>().text = num.ToString("F0") + "%";
                }
                else {
                    isStart = false;
                    // Reaching 100 sets isLoadFinish, which stops further counting.
                    MyGameManager.instance.isLoadFinish = true;
                }
            }
        }

    }
}
