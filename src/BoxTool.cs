/*
 * Shows the box pickup UI when an object whose parent is tagged Player enters this trigger, and
 * hides it again on exit unless the player already carries a box.
 */
using UnityEngine;

public class BoxTool : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.parent && other.transform.parent.CompareTag("Player"))
        {
            UIManager.instance.GetBoxUI();
            // Copies the sprite of the button's child at index 1 onto the button's own Image;
            // Player.GetBoxTool later switches it to the child at index 0.
            UIManager.instance.SetBoxBtn.GetComponent<UnityEngine.UI.Image>().sprite = UIManager.instance.SetBoxBtn.transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().sprite;

            // Records this trigger's parent as the box that Player.GetBoxTool and ReleaseBoxSkill
            // move.
            other.transform.parent.GetComponent<Player>().getBoxTool = transform.parent.gameObject;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        // The carried-box check reads the global player from MyGameManager, not the collider that
        // left.
        if (
          other.transform.parent
          && other.transform.parent.CompareTag("Player")
          && MyGameManager.instance.player.GetComponent<Player>().isHasBox == false
          )
        {
            UIManager.instance.LoseBoxUI();
        }
    }
}
