/*
 * Records the Road or NoEnergy collider this child enters as the parent Enemy's curLand, the lane
 * UpdatePos aligns to.
 */
using UnityEngine;

public class EnemyPointTrigger : MonoBehaviour
{
    //检测路线
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Road")|| other.CompareTag("NoEnergy"))
        {
            transform.parent.GetComponent<Enemy>().curLand = other.gameObject;
        }
    }

}
