/*
 * Pairs a voice ID with the line of text shown while it plays.
 */
using UnityEngine;

public class VoicePack {

	public int voiceID;
	public string serif;

	public VoicePack(int voiceID_, string serif_){
		voiceID = voiceID_;
		serif = serif_;
	}
}
