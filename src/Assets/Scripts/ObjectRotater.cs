/*
 * Spins the object about each enabled axis at Speed degrees per second; with DeactivateOnStart the
 * component turns itself off in Start and stays still until something enables it again.
 */
using UnityEngine;

public class ObjectRotater : MonoBehaviour {

    Transform Tr;
    public bool Yaxis = true, DeactivateOnStart = true;
    public float Speed = 350;
    public bool Xaxis, Zaxis;

	// Use this for initialization
	void Start () {
        Tr = transform;
        if(DeactivateOnStart)
        {
            enabled = false;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (Yaxis)
            Tr.Rotate(0, Speed * Time.deltaTime, 0);

        if (Xaxis)
            Tr.Rotate(Speed * Time.deltaTime, 0,0);

        if (Zaxis)
            Tr.Rotate(0, 0, Speed * Time.deltaTime);

    }
}
