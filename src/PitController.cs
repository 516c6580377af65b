/*
 * Drives the pit's animator triggers and plays the AudioSources on its object in shuffled order.
 * shuffleAudio pushes every source onto a stack in random order, and getRandomAudio pops from it
 * and refills the stack when it is empty. Each source therefore plays once per round before any
 * repeats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PitController : MonoBehaviour
{
	public Animator anim;
	private AudioSource[] audioList;
	private Stack<AudioSource> shuffledAudio;


	// Use this for initialization
	void Start () {
		audioList = GetComponents<AudioSource> ();
		shuffledAudio = new Stack<AudioSource> (audioList.Length);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void playSuccess() {
		anim.SetTrigger ("succeed");
	}

	public void playFail() {
		anim.SetTrigger ("fail");
	}

	public void playEndgame() {
		anim.SetTrigger ("endgame");
	}

	void ensureShuffledAudio () {
		if (shuffledAudio.Count == 0) {
			shuffleAudio ();
		}
	}

	void shuffleAudio() {
		// Create a temp list that we can remove elements from
		List<AudioSource> asList = new List<AudioSource> (audioList);


		while(asList.Count != 0) {
			// Drawing from the shrinking list without replacement yields a uniform random order.
			int randIndex = UnityEngine.Random.Range(0, asList.Count);
			shuffledAudio.Push(asList[randIndex]);
			asList.RemoveAt(randIndex);
		}
	}

	AudioSource getRandomAudio() {
		ensureShuffledAudio ();
		return shuffledAudio.Pop ();
	}

	public void randomKnifeSound() {
		AudioSource knifeSound = getRandomAudio ();
		knifeSound.Play ();
	}


}
