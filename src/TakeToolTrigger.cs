/*
 * When an object tagged Player enters and this trigger's parent is tagged Box, stores that parent
 * as the player's box tool; the exit handler does nothing.
 */
using UnityEngine;
public class TakeToolTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            if (gameObject.transform.parent.CompareTag("Box"))
            {
                MyGameManager.instance.player.GetComponent<Player>().getBoxTool = transform.parent.gameObject;
            }

        }
    }
    private void OnTriggerExit(Collider other)
    {
    }
}
