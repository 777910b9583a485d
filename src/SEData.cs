/*
 * Holds a sound effect file name with its playback volume.
 */
using UnityEngine;

public class SEData {

	public string fileName;
	public float volume;

	public SEData( string fileName_ , float volume_ ){
		fileName = fileName_;
		volume = volume_;
	}
}
