using UnityEngine;

public class Test : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Logs the RectTransform offsets every frame.
        Debug.Log(GetComponent<RectTransform>().offsetMax);
        Debug.Log(GetComponent<RectTransform>().offsetMin);
    }
}
