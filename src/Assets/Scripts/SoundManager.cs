/*
 * Plays each of four clips once through the shared AudioSource AS with PlayOneShot. AS and the
 * matching clip must be assigned before any of these calls.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public AudioSource AS;
    public AudioClip ClickClip, ClearCashClip, GameOverClip, FinishClip;

    public void ClickSound()
    {
        AS.PlayOneShot(ClickClip);
    }
    public void ClearCashSound()
    {
        AS.PlayOneShot(ClearCashClip);
    }
    public void GameOverSound()
    {
        AS.PlayOneShot(GameOverClip);
    }
    public void FinishSound()
    {
        AS.PlayOneShot(FinishClip);
    }
}
