/*
 * Runs the crowd-wave game: it builds the rows, launches waves on a timer, judges the player's
 * presses against timed windows and ends the game after too many misses. Start stacks numRows
 * CrowdieRow objects and starts two coroutines that restart themselves, one that launches waves
 * and one that periodically tightens the wave timing. Rows call createPlayerPressWindow when a
 * wave reaches the player's spot. crowdie reports presses through processPlayerPress, and
 * FixedUpdate expires windows each physics step. A non-null gameoverCoroutine marks the game-over
 * state, in which a press returns to the title scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Crowd : MonoBehaviour {

	public GameObject crowdieRowPrefab;
	public int numRows;
	public float rowSpacing;
	public List<GameObject> rows;
	public Vector2 mainPlayerLoc;

	/// <summary>
	/// Open press windows, added by createPlayerPressWindow and removed in checkPressWindows once
	/// their end time passes.
	/// </summary>
	public List<PlayerPressWindow> pressWindows;

	public int waveCounter;
	public string waveCounterStr;

	public int failCounter;
	public int failToLoseThreshold;

	public Text wavesCounterObj;
	public Image gameOverObj;

	public GameObject waveSuccessObj;
	public GameObject waveFailObj;

	public List<AudioClip> failSounds;
	public List<AudioClip> successSounds;
	public List<AudioClip> crowdSounds;
	public AudioClip gameoverSound;

	/// <summary>
	/// Seconds between difficulty steps; each step subtracts the delay deltas and adds the chance
	/// and variance deltas.
	/// </summary>
	public float increaseDifficultyDelay;

	/// <summary>
	/// Each Vector2 range is a (min, max) pair fed to Random.Range, and x and y are shifted
	/// separately by the matching Delta field.
	/// </summary>
	public Vector2 delayBetweenWaves;
	public Vector2 delayBetweenWavesDelta;

	public Vector2 delayBetweenMultipleWaves;
	public Vector2 delayBetweenMultipleWavesDelta;

	/// <summary>
	/// Percent range: a value drawn from it is compared with an integer from 0 to 99.
	/// </summary>
	public Vector2 chanceMultipleWaves;
	public Vector2 chanceMultipleWavesDelta;

	public Vector2 waveLength;
	public Vector2 waveLengthDelta;

	public Vector2 rowStartVariance;
	public Vector2 rowStartVarianceDelta;

	public AudioSource crowdAudioSource;
	public AudioSource goodBadAudioSource;
	public AudioSource gameoverAudioSource;

	public MusicManager music;

	public float PreWavemodifier;

	private Coroutine gameoverCoroutine;

	void Start () {
		wavesCounterObj = GameObject.Find ("WavesUIText").GetComponent<Text>();
		failCounter = 0;
		waveCounter = 0;
		setWaveCounter();
		// Rows are numbered 0..numRows-1 and a row's x equals its index, so mainPlayerLoc.x must
		// name one of them.
		if (mainPlayerLoc.x >= numRows) {
			throw(new Exception("main player x must be less than number of rows"));
		} 
		Vector3 rowLocation = transform.position;
		
		for (int i=0; i<numRows; i++) {
			// Rows start at the Crowd's position and step up by rowSpacing.
			GameObject newRow = (GameObject) Instantiate(crowdieRowPrefab, rowLocation, Quaternion.identity);
			rowLocation.y+=rowSpacing;
			newRow.transform.parent = transform; //set parent so clean up on scene reload
			CrowdieRow crowdieRow = newRow.GetComponent<CrowdieRow>();
			// Set here, before the row's own Start runs on a later frame, so the row can match
			// rowNum against mainPlayerLoc.x when it places the player.
			crowdieRow.rowNum = i;
			rows.Add(newRow);
		}
		StartCoroutine("increaseDifficulty");
		StartCoroutine("launchWaves");
		gameoverCoroutine = null;
		music = MusicManager.Instance;
		music.GameStarted();
	}

	public void launchWave() {
		waveCounter++;
		setWaveCounter();
		playRandomCrowdSound();
		foreach (GameObject row in rows) {
			CrowdieRow cRow = row.GetComponent<CrowdieRow>();
			cRow.beginWave();
		}
	}

	private void setWaveCounter() {
		waveCounterStr = waveCounter.ToString ();
		wavesCounterObj.text = waveCounterStr;
	}

	public void createPlayerPressWindow(float waveTime) {
		PlayerPressWindow pressWindow = new PlayerPressWindow(waveTime, PreWavemodifier);
		pressWindows.Add(pressWindow);
	}

	public void processPlayerPress() {
		// Only gameOver sets gameoverCoroutine, so a press during the 20 second game-over wait
		// goes straight to the title.
		if (this.gameoverCoroutine != null) {
			//replay if game over
			StopCoroutine (gameoverCoroutine);
			SceneManager.LoadScene ("title");
		} else {
			foreach (PlayerPressWindow pressWindow in pressWindows) {
				// The left side reads playerPassed before processPress may set it, so the two
				// differ only on the first press inside the window: false != true calls
				// playerPassed once, and later presses give true != true and add nothing.
				if (pressWindow.playerPassed != pressWindow.processPress()) {
					playerPassed();
				}
			}
		}
	}

	public void playerPassed() {
		Debug.Log ("SUCCESS!");
		GameObject pit = GameObject.Find ("pit_sprite");
		PitController pitCode = pit.GetComponent<PitController> ();
		pitCode.playSuccess ();
		StartCoroutine("waveResult", waveSuccessObj);
		playRandomSuccessSound ();
	}

	public void playerFailed() {
		failCounter++;
		Debug.Log ("PLAYER FAIL");
		GameObject pit = GameObject.Find ("pit_sprite");
		PitController pitCode = pit.GetComponent<PitController> ();
		pitCode.playFail ();
		StartCoroutine("waveResult", waveFailObj);
		playRandomFailSound ();
		// With failToLoseThreshold 3 the third miss ends the game, and earlier misses restart the
		// music track.
		if (failCounter >= failToLoseThreshold) {
			gameOver();
		} else {
			music.Reset();
		}
	}

	public void gameOver() {
		music.GameOver();
		gameOverObj.gameObject.SetActive(true);
		GameObject pit = GameObject.Find("pit_sprite");
		PitController pitCode = pit.GetComponent<PitController> ();
		pitCode.playEndgame();

		gameoverAudioSource.Play();
		// Keeping the handle marks the game as over for processPlayerPress and lets it stop the
		// timed return.
		gameoverCoroutine = StartCoroutine ("gameOverAnim");
	}

	IEnumerator gameOverAnim() {
		yield return new WaitForSeconds (20f);
		SceneManager.LoadScene ("title");
	}

	/// <summary>
	/// Shows the success or fail marker for one second.
	/// </summary>
	IEnumerator waveResult(GameObject obj) {
		obj.SetActive(true);
		yield return new WaitForSeconds(1);
		obj.SetActive(false);
		yield break;
	}

	private void playRandomFailSound() {
		playRandomSound (failSounds, goodBadAudioSource);
	}

	private void playRandomCrowdSound() {
		playRandomSound (crowdSounds, crowdAudioSource);
	}

	private void playRandomSuccessSound() {
		playRandomSound (successSounds, goodBadAudioSource);
	}

	private void playRandomSound(List<AudioClip> sounds, AudioSource aSource) {
		// A clip still playing on this source is not cut off; the new sound is dropped instead.
		if (aSource.isPlaying) {
			return;
		}
		// The int overload excludes the upper bound, so the index lies in 0..Count-1, and the list
		// needs at least one clip.
		AudioClip someClip = sounds[UnityEngine.Random.Range(0, sounds.Count)];
		aSource.clip = someClip;
		
		aSource.Play ();
	}

	public void FixedUpdate () {
		// Expiry is checked every physics step, so a miss is reported just after the window's end
		// time.
		checkPressWindows();
	}

	IEnumerator increaseDifficulty() {
		yield return new WaitForSeconds (increaseDifficultyDelay);
		// Each step shortens the gaps between waves and makes double waves likelier. For example,
		// delayBetweenWaves (4,6) with delta (0.5,0.5) becomes (3.5,5.5).
		delayBetweenWaves = new Vector2 (delayBetweenWaves.x-delayBetweenWavesDelta.x, delayBetweenWaves.y-delayBetweenWavesDelta.y);
		delayBetweenMultipleWaves = new Vector2 (delayBetweenMultipleWaves.x - delayBetweenMultipleWavesDelta.x, 
		                                         delayBetweenMultipleWaves.y - delayBetweenMultipleWavesDelta.y);
		chanceMultipleWaves = new Vector2 (chanceMultipleWaves.x + chanceMultipleWavesDelta.x, chanceMultipleWaves.y + chanceMultipleWavesDelta.y);

		rowStartVariance = new Vector2(rowStartVariance.x+rowStartVarianceDelta.x, rowStartVariance.y+rowStartVarianceDelta.y);
		// Starting a fresh copy by name repeats the step indefinitely; this copy ends while the
		// new one waits.
		StartCoroutine("increaseDifficulty");
	}

	IEnumerator launchWaves() {
		yield return new WaitForSeconds (UnityEngine.Random.Range (delayBetweenWaves.x, delayBetweenWaves.y));
		float chanceMultWaves = UnityEngine.Random.Range (chanceMultipleWaves.x, chanceMultipleWaves.y);
		// The integer Range gives 0..99, so a drawn chance of 30 beats it in 30 of 100 cases and
		// launches two waves.
		float chanceIn100 = UnityEngine.Random.Range (0, 100);
		if (chanceMultWaves > chanceIn100) {
			launchWave();
			yield return new WaitForSeconds(UnityEngine.Random.Range (delayBetweenMultipleWaves.x, delayBetweenMultipleWaves.y));
		}
		launchWave ();
		StartCoroutine("launchWaves");
	}

	public void checkPressWindows() {
		// A failed window is reported once through playerFailed and dropped, and a window that was
		// passed is dropped without a report.
		for (int i=0; i<pressWindows.Count; i++) {
			PlayerPressWindow pressWindow = pressWindows[i];
			if (pressWindow.didPlayerFail()) {
				playerFailed();
				pressWindows.RemoveAt(i);
			} else if (pressWindow.didWindowPass()) {
				pressWindows.RemoveAt(i);
			}
		}
	}
}
