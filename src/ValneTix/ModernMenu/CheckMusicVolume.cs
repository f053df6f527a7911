/*
 * Sets this object's AudioSource volume from the saved MusicVolume preference, at start and on
 * each UpdateVolume call; a missing key reads as 0.
 */
using UnityEngine;

namespace ValneTix.ModernMenu{
public class CheckMusicVolume : MonoBehaviour {

        public void Start()
        {
            GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVolume");
        }
 
        public void UpdateVolume()
        {
            GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVolume");
        }
}
}
