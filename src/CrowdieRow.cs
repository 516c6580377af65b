/*
 * Builds one row of crowd members and runs a wave through it. Start places numCrowdies instances
 * left to right. It puts the player prefab at column mainPlayerLoc.y of the row whose rowNum
 * equals mainPlayerLoc.x, and darkens and lifts the outer members. beginWave starts a chain of
 * executeSingleWave coroutines, one per position. Each one raises one crowdie, or hands the
 * player's turn to Crowd as a press window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrowdieRow : MonoBehaviour {

	private const float spriteWidth = .364f;
	public GameObject[] crowdiePrefab;
	public GameObject playerPrefab;
	public int numCrowdies;
	public float locationSpacing;
	public List<GameObject> rowOfCrowdies;
	public float delayBetweenWave;


	public float lengthOfWave;
	public int rowNum;

	public Crowd crowdCode;

	private Vector2 mainPlayerLoc;

	public CrowdieRow(int rNum) {
		rowNum = rNum;
	}
	// Use this for initialization
	void Start () {
		GameObject mainCrowd = GameObject.Find ("Crowd");
		mainPlayerLoc = mainCrowd.GetComponent<Crowd> ().mainPlayerLoc;
		crowdCode = mainCrowd.GetComponent<Crowd> ();

		GameObject crowdInstance;
		Vector3 rowLocation = transform.position;
		for (int i=0; i<numCrowdies; i++) {
			if (mainPlayerLoc.x == rowNum && mainPlayerLoc.y == i) {
				crowdInstance = (GameObject) Instantiate(playerPrefab, rowLocation, Quaternion.identity);
				crowdInstance.GetComponent<crowdie>().isPlayerControlled =true;
			} else { 
				int crowdiePrefabNum = UnityEngine.Random.Range (0, crowdiePrefab.Length);
				crowdInstance = (GameObject)Instantiate (crowdiePrefab[crowdiePrefabNum], rowLocation, Quaternion.identity);
			}
			// The step between members is sprite width plus spacing plus a jitter in [-0.5, 0.5].
			rowLocation.x+= spriteWidth + locationSpacing + UnityEngine.Random.Range(-.5f,.5f);
			crowdInstance.transform.parent = transform;
			// The outer quarters get one shade and the outer tenths a second one, growing toward
			// the ends. With 20 members, index 0 gets addShade(20) twice, index 19 gets
			// addShade(19) twice, and indices 5 to 15 stay plain.
			if (i < numCrowdies*.25) {
				crowdInstance.GetComponent<crowdie>().addShade(numCrowdies-i);
			}
			else if (i > numCrowdies*.75) {
				crowdInstance.GetComponent<crowdie>().addShade(i);
			}
			if (i < numCrowdies*.1) {
				crowdInstance.GetComponent<crowdie>().addShade(numCrowdies-i);
			}
			else if (i > numCrowdies*.9) {
				crowdInstance.GetComponent<crowdie>().addShade(i);
			}
			rowOfCrowdies.Add(crowdInstance);
		}
	}

	public void beginWave() {
		StartCoroutine ("executeSingleWave", 0);
	}


	IEnumerator executeSingleWave (int listPosition) {
		// Each step waits delayBetweenWave, so the wave moves one member per delay, and the chain
		// ends once listPosition reaches the row's size.
		yield return new WaitForSeconds (delayBetweenWave);
		if (listPosition < rowOfCrowdies.Count) {
			GameObject crowdie = rowOfCrowdies[listPosition];
			if (!crowdie.GetComponent<crowdie>().isPlayerControlled) {
				crowdie.GetComponent<crowdie>().wave();
			} else {
				// The player's member is not animated; instead Crowd opens a window lengthOfWave
				// long for the press.
				crowdCode.createPlayerPressWindow(lengthOfWave);
			}
			int nextPos = listPosition + 1;
			// The next step starts before this one waits lengthOfWave, so neighbours overlap in
			// their raised pose.
			StartCoroutine ("executeSingleWave", nextPos);
			yield return new WaitForSeconds(lengthOfWave);
			crowdie.GetComponent<crowdie>().backToIdle();
		}
	}
}
