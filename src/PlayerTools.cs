/*
 * Holds prefabs that Player creates: soul for both soul skills and iceTool for the ice skill.
 */
using UnityEngine;

//角色使用道具时需要的数据信息
public class PlayerTools : MonoBehaviour
{
    public GameObject iceTool;
    public GameObject thunderTool;
    public GameObject boxTool;
    public GameObject soul;
}
