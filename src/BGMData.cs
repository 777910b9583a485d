/*
 * Holds a BGM file name with the volume to play it at.
 */
using UnityEngine;

public class BGMData {

	public string fileName;
	public float volume;

	public BGMData( string fileName_ , float volume_ ){
		fileName = fileName_;
		volume = volume_;
	}
}
