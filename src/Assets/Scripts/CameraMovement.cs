using UnityEngine;

public class CameraMovement : MonoBehaviour {

    public Transform CurrentTarget, Target1;
    public float Speed = 5;

	// Update is called once per frame
	void Update () {
        // Moves Speed*deltaTime of the remaining gap per frame, e.g. 5*0.02 = a tenth, so it eases
        // in and never quite arrives.
        transform.position = Vector3.Lerp(transform.position, CurrentTarget.position, Speed * Time.deltaTime);
    }
}
