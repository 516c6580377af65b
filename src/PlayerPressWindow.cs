/*
 * Holds one timed chance for the player to press. It opens modifier seconds before creation and
 * closes waveTime plus modifier after it, so at time 10 with 0.5 and 0.2 it runs from 9.8 to 10.7.
 */
using UnityEngine;

public class PlayerPressWindow : MonoBehaviour {

	public float pressTimestampStart;
	public float pressTimestampEnd;
	public bool playerPassed;

	public PlayerPressWindow(float waveTime, float modifier) {
		pressTimestampStart = Time.time - modifier;
		pressTimestampEnd = Time.time + waveTime + modifier;
		Debug.Log ("pressTimestampStart " + pressTimestampStart);
		Debug.Log ("pressTimestampEnd " + pressTimestampEnd);
		playerPassed = false;
	}

	public bool processPress() {
		float currTime = Time.time;
		// Both bounds are exclusive, and once set, playerPassed stays true.
		if (currTime > pressTimestampStart && currTime < pressTimestampEnd) {
			playerPassed = true;
		}
		return playerPassed;
	}

	public bool didWindowPass() {
		float currTime = Time.time;
		if (currTime > pressTimestampEnd) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// True only after the end time when no press landed inside the window.
	/// </summary>
	public bool didPlayerFail() {
		if (didWindowPass () && !playerPassed) {
			return true;
		}
		return false;
	}
}
