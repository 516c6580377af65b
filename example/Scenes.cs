// The three scenes the scripts load by name, built in code where a Unity project keeps scene
// files; no art.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Each name maps to a builder that Load runs after the objects not kept are destroyed; "title"
	/// builds nothing, so only objects kept from an earlier scene are there.
	/// </summary>
	public static void Register () {
		Engine.RegisterScene ("splash", Splash);
		Engine.RegisterScene ("title", () => { });
		Engine.RegisterScene ("main", MainScene);
	}

	static void Splash () {
		// Both objects are active, so each component's Awake runs as it is added and its Start
		// runs in the next frame.
		new GameObject ("GameFlowManager").AddComponent<GameFlowManager> ();
		GameObject music = new GameObject ("MusicManager");
		music.AddComponent<MusicManager> ();
		// Each track becomes a child holding one 8-second clip named after it, made in this order.
		foreach (string track in new[] { "bassline", "bass and drums", "harpsifunk", "big sound", "long loop" }) {
			GameObject child = new GameObject (track);
			child.transform.parent = music.transform;
			Source (child, track, 8);
		}
	}

	static void MainScene () {
		new GameObject ("WavesUIText").AddComponent<Text> ();
		GameObject pit = new GameObject ("pit_sprite");
		// PitController is added, and its Awake has run, before anim is assigned.
		pit.AddComponent<PitController> ().anim = pit.AddComponent<Animator> ();
		Source (pit, "knife 1", .5f);
		Source (pit, "knife 2", .5f);

		// AddComponent skips Awake on an inactive object, so CrowdieRow only wakes in the copies
		// that Instantiate makes.
		CrowdieRow row = Prefab ("row").AddComponent<CrowdieRow> ();
		row.crowdiePrefab = new[] { Crowdie ("crowdie 1"), Crowdie ("crowdie 2") };
		row.playerPrefab = Crowdie ("player");
		row.numCrowdies = 12;
		row.locationSpacing = .1f;
		row.delayBetweenWave = .1f;
		row.lengthOfWave = .5f;

		Crowd crowd = new GameObject ("Crowd").AddComponent<Crowd> ();
		crowd.crowdieRowPrefab = row.gameObject;
		crowd.numRows = 3;
		crowd.rowSpacing = 1;
		// The x value picks row 1 of the three and y picks seat 6 of twelve; x must stay below
		// numRows, or Crowd's Start throws.
		crowd.mainPlayerLoc = new Vector2 (1, 6);
		crowd.failToLoseThreshold = 3;
		crowd.gameOverObj = Prefab ("GameOver").AddComponent<Image> ();
		crowd.waveSuccessObj = Prefab ("WaveSuccess");
		crowd.waveFailObj = Prefab ("WaveFail");
		crowd.failSounds.Add (new AudioClip ("boo", 1));
		crowd.successSounds.Add (new AudioClip ("cheer", 1));
		crowd.crowdSounds.Add (new AudioClip ("crowd", 1));
		crowd.increaseDifficultyDelay = 10;
		crowd.delayBetweenWaves = new Vector2 (3, 5);
		crowd.delayBetweenWavesDelta = new Vector2 (.2f, .2f);
		crowd.delayBetweenMultipleWaves = new Vector2 (1, 2);
		crowd.delayBetweenMultipleWavesDelta = new Vector2 (.1f, .1f);
		crowd.chanceMultipleWaves = new Vector2 (10, 30);
		crowd.chanceMultipleWavesDelta = new Vector2 (5, 5);
		crowd.crowdAudioSource = crowd.gameObject.AddComponent<AudioSource> ();
		crowd.goodBadAudioSource = crowd.gameObject.AddComponent<AudioSource> ();
		// Only this third source gets a clip; the first two are left without one.
		crowd.gameoverAudioSource = Source (crowd.gameObject, "game over", 3);
		crowd.PreWavemodifier = .2f;
	}

	/// <summary>
	/// Inactive, so neither found nor run; Instantiate makes active copies.
	/// </summary>
	static GameObject Prefab (string name) {
		GameObject prefab = new GameObject (name);
		prefab.SetActive (false);
		return prefab;
	}

	static GameObject Crowdie (string name) {
		GameObject prefab = Prefab (name);
		prefab.AddComponent<crowdie> ();
		prefab.AddComponent<Animator> ();
		prefab.AddComponent<SpriteRenderer> ();
		return prefab;
	}

	static AudioSource Source (GameObject obj, string clip, float length) {
		AudioSource source = obj.AddComponent<AudioSource> ();
		source.clip = new AudioClip (clip, length);
		return source;
	}
}
