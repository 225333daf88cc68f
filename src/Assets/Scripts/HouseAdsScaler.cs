using UnityEngine;
using UnityEngine.UI;

public class HouseAdsScaler : MonoBehaviour {

    Image IMG;
    Transform TR;
    Vector3 ls;
  bool S;
    // Use this for initialization
    void Start () {
        TR = transform;
        IMG = GetComponent<Image>();
        ls = transform.localScale;
    }
	
	// Update is called once per frame
	void Update () {
        // Adds 0 to 0.1 on every axis. Dividing Time.time by 6 makes each rise or fall take 0.6 s.
        TR.localScale = new Vector3(Mathf.PingPong(Time.time/6, 0.1f) + ls.x, Mathf.PingPong(Time.time/6, 0.1f) + ls.y, Mathf.PingPong(Time.time/6, 0.1f) + ls.z);
    }
}
