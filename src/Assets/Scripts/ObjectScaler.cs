using UnityEngine;

public class ObjectScaler : MonoBehaviour {

    Transform Tr;
    Vector3 ls;

    // Use this for initialization
    void Start () {
        Tr = transform;
        ls = Tr.localScale;
    }
	
	// Update is called once per frame
	void Update () {
        // Adds 0 to 0.2 on every axis, rising and falling over 0.2 s each.
        Tr.localScale = new Vector3(Mathf.PingPong(Time.time, 0.2f) + ls.x, Mathf.PingPong(Time.time, 0.2f) + ls.y, Mathf.PingPong(Time.time, 0.2f) + ls.z);    }
}
