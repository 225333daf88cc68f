using UnityEngine;

public class RandomRotation : MonoBehaviour {
    // list of objects
    public Transform[] TreeList;
    Vector3 StartPos;
    void Awake()
    {
        // The start position is captured once, so repeated Rot calls offset from it and do not
        // drift.
        StartPos = transform.localPosition;
        // Get all child gameobjects
        TreeList = GetComponentsInChildren<Transform>();

        Rot();
    }
    
    /// <summary>
    /// Needs at least one child. Integer Random.Range excludes the maximum, so the offset is only
    /// -1 or 0 on X and Z.
    /// </summary>
    public void Rot()
    { 
        // Disable all childs
        for (int i = 1; i < TreeList.Length; i++)
        {
            // Index 0 is this object's own transform, so it is never hidden or chosen.
            TreeList[i].gameObject.SetActive(false);
        }

        // Activate random child
        TreeList[Random.Range(1, TreeList.Length)].gameObject.SetActive(true);

        // Rotate object to random angle
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, Random.Range(0, 360), transform.eulerAngles.z);

        // Set random position
        transform.localPosition = new Vector3(StartPos.x + Random.Range(-1, 1), StartPos.y , StartPos.z+ Random.Range(-1, 1));
    } 

}
