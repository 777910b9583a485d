/*
 * Holds a voice file name with the volume to play it at.
 */
using UnityEngine;

public class VoiceData {

	public string fileName;
	public float volume;

	public VoiceData( string fileName_ , float volume_ ){
		fileName = fileName_;
		volume = volume_;
	}
}
