using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the reading scenes' cues at mydata.Volume: cue 1 when a sheet is read, cue 2 when its
/// test is not found. SpeechPlay speaks the cue; BipPlay beeps once per cue number.
/// </summary>
public class soundPlayer : MonoBehaviour
{
    public AudioSource ses;
    public AudioClip okundu, bulunamadi, bip;

    public IEnumerator SpeechPlay(int no)
    {
        ses.PlayOneShot(no == 1 ? okundu : bulunamadi, mydata.Volume);
        yield return null;
    }

    public IEnumerator BipPlay(int no)
    {
        for (int i = 0; i < no; i++)
        {
            ses.PlayOneShot(bip, mydata.Volume);
            yield return new WaitForSeconds(0.2f);
        }
    }
}
