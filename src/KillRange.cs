/*
 * Keeps the static Player.enemyNum equal to the number of Enemy-tagged colliders inside this
 * trigger, adding one on entry and removing one on exit.
 */
using UnityEngine;

public class KillRange : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            Player.enemyNum++;
            Debug.Log("123");
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            Player.enemyNum--;
            Debug.Log("123");
        }
    }
}
