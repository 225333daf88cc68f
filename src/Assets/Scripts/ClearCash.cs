/*
 * Pressed starts Press, which shifts the object 0.05 along local z and undoes that same shift 0.1
 * seconds later.
 */
using System.Collections;
using UnityEngine;

public class ClearCash : MonoBehaviour {

    // the button moves in and back out
    public void Pressed()
    {
        StartCoroutine(Press());
    }

    IEnumerator Press()
    {
        transform.localPosition += new Vector3(0, 0, 0.05f);
        yield return new WaitForSeconds(0.1f);
        transform.localPosition -= new Vector3(0, 0, 0.05f);
    }
}
