/*
 * Sets this object's AudioSource volume from the saved SFXVolume preference at start, logging the
 * value, and again on each UpdateVolume call.
 */
using UnityEngine;

namespace ValneTix.ModernMenu{
public class CheckSFXVolume : MonoBehaviour {
 

    public void Start()
    {
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SFXVolume");
        Debug.Log(PlayerPrefs.GetFloat("SFXVolume"));
    }
 
    public void UpdateVolume()
    {
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SFXVolume");
    }
}
}
