/*
 * Plays background music from child AudioSources and persists across scenes. Callers pick a track
 * by index through the Slot methods, QueueNext, GameStarted, Reset and GameOver. PlayTick runs
 * every physics step and switches to the queued track only after the current one stops, so changes
 * land at clip boundaries.
 */
using UnityEngine;


public class MusicManager : MonoBehaviour {
	//Modeled after http://wiki.unity3d.com/index.php?title=Persistent_Background_Music_Between_Scenes
	
	private AudioSource[] myAudioSrcs;

	private static MusicManager instance = null;
	public static MusicManager Instance { get { return instance; } }

	private const int DRUM_BASS_REPEATS = 2;

	/// <summary>
	/// queued and current are indexes into the child sources, with -1 meaning none.
	/// </summary>
	int queued = -1;
	int current = -1;
	int repeats = 1;

	void Awake() {
		if (instance) {
			Destroy(gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public void Start() {
		myAudioSrcs = gameObject.GetComponentsInChildren<AudioSource> ();
	}

	public void Splash() {
		SlotBassline ();
	}

	public void GameStarted() {
		// This only moves on from the first track or from silence, so a later track keeps playing.
		if(current == 0 || current == -1) {
			queued = 1;
		}
	}

	public void Reset() {
		// Stops the current track at once and restarts index 1 after 1.5 s, dropping anything
		// queued.
		myAudioSrcs[current].Stop();
		current = 1;
		queued = -1;
		AudioSource nextAudioSrc = myAudioSrcs[current];
		nextAudioSrc.PlayDelayed(1.5f);
	}

	public void GameOver() {
		// Switches to index 0 at once, without waiting for a clip boundary.
		myAudioSrcs [current].Stop ();
		current = 0;
		queued = -1;
		AudioSource nextAudioSrc = myAudioSrcs[current];
		nextAudioSrc.PlayOneShot(nextAudioSrc.clip);
	}

	public void Bump() {
	}

	public void QueueNext() {
		int nextQueued = current + 1;
		// Past the last source nothing is queued, and the current track keeps going.
		if (nextQueued >= myAudioSrcs.Length) {
			return;
		} else {
			queued = nextQueued;
		}
	}

	public void SlotBassline() {
		queued = 0;
	}
	
	public void SlotBassNDrums() {
		queued = 1;
	}

	public void SlotHarpsifunk() {
		queued = 2;
	}

	public void SlotBigSound() {
		queued = 3;
	}

	public void SlotLongLoop() {
		queued = 4;
	}

	public void FixedUpdate() {
		PlayTick ();
	}

	public void PlayTick() {
		// -1 means nothing has played yet.
		AudioSource currAudioSrc = (current == -1? null : myAudioSrcs[current]);
		if (currAudioSrc && currAudioSrc.isPlaying) {
			return;
		}

		if(queued != -1) { //if anything queued up, go
			current = queued;
			repeats = 1;
			queued = -1;
			currAudioSrc = myAudioSrcs[current];
		} else if (current == 1){ //if just played drum & bass, repeat a few times
			repeats+= 1;
			if (repeats >= DRUM_BASS_REPEATS) {
				current = 4;
				queued = -1;
				currAudioSrc = myAudioSrcs[current];
			}
		} //otherwise idle. oh well!

		// No source is reached only while current is -1; otherwise, when nothing is queued, the
		// ended current clip is played again.
		if(!currAudioSrc) {
			return;
		}

		currAudioSrc.PlayOneShot (currAudioSrc.clip);
	}
}
