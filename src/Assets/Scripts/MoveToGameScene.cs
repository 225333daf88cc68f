/*
 * Waits three seconds, fades the screen in through ScreenFader, then loads the scene at build
 * index 1 once the fade reports done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;

public class MoveToGameScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(go());
	}
    IEnumerator go()
    {
        yield return new WaitForSeconds(3f);
        ScreenFader Sf = FindObjectOfType<ScreenFader>();
        Sf.StartFadeIn();
        while (!Sf.FadingInDone)
        {
            yield return null;
        }
        SceneManager.LoadScene(1);
    }
}
