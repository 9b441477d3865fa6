/*
 * Marks an interaction point that keeps facing the first child of MyGameManager/Cameras. When an
 * object tagged Player enters or leaves its trigger, it opens or closes one UI button and sets a
 * matching MyGameManager flag, both chosen by this GameObject's name. It also sets or clears the
 * Bian value on the connect object's material.
 */
using UnityEngine;

public class Indictor : MonoBehaviour
{
    public GameObject camer;
    public GameObject connect;
    private void Start()
    {
        // Overwrites any value assigned in the Inspector with the first child found by this
        // hierarchy path.
        camer = GameObject.Find("MyGameManager/Cameras").gameObject.transform.GetChild(0).gameObject;
    }
    private void Update()
    {
        // Each frame, turns this transform's forward axis toward the camera.
        if(camer!=null)
            transform.LookAt(camer.transform);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The GameObject's name selects the action. A name that matches none of the four only
            // changes the material.
            if (gameObject.name == "Bed_Point")
            {
                UIManager.instance.OpenBedBtnUI();
                MyGameManager.instance.isInBed = true;
            }
            if (gameObject.name == "Door_Point")
            {
                UIManager.instance.OpenLevelBtnUI();
                MyGameManager.instance.isInDoor = true;
            }
            if (gameObject.name == "Story_Point")
            {
                UIManager.instance.OpenStoryBtnUI();
                MyGameManager.instance.isInMessage = true;
            }
            if (gameObject.name == "TuJian_Point")
            {
                UIManager.instance.OpenTuJianBtnUI();
                MyGameManager.instance.isInTujian = true;
            }
            // Set to 0.02 on entry and back to 0 on exit, so it stays raised while the player is
            // inside.
            connect.GetComponent<MeshRenderer>().materials[0].SetFloat("Bian", 0.02f);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (gameObject.name == "Bed_Point")
            {
                UIManager.instance.CloseBedBtnUI();
                MyGameManager.instance.isInBed = false;
            }
                
            if (gameObject.name == "Door_Point")
            {
                UIManager.instance.CloseLevelBtnUI();
                MyGameManager.instance.isInDoor = false;
            }
            if (gameObject.name == "Story_Point")
            {
                UIManager.instance.CloseStoryBtnUI();
                MyGameManager.instance.isInMessage = false;
            }
            if (gameObject.name == "TuJian_Point")
            {
                UIManager.instance.CloseTuJianBtnUI();
                MyGameManager.instance.isInTujian = false;
            }
            connect.GetComponent<MeshRenderer>().materials[0].SetFloat("Bian", 0);
        }
    }
}
