/*
 * Declares a trigger handler and a public PlayerDie method, both with empty bodies.
 */
using UnityEngine;

public class ElectrisDoor : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
    }

    public void PlayerDie()
    {
    }
}
