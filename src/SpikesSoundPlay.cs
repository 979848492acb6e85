/*
 * Plays the spikes clip once on the attached audio source, with looping turned off, whenever
 * OnEventPlaySound is invoked.
 */
using UnityEngine;

public class SpikesSoundPlay : MonoBehaviour 
{
    void OnEventPlaySound()
    {
        if(audio==null){
            return;
        }
        audio.loop = false;
        audio.PlayOneShot(AudioManager.instance.dClips["PRADERA_Plataforma de punxes"]);
    }
}
