/*
 * Keeps one object alive across scenes that moves from the splash to the title and from the title
 * to the main scene on Space, and quits on Escape.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameFlowManager : MonoBehaviour {
	private static GameFlowManager instance;
	
	void Awake() {
		// A copy in a reloaded scene destroys itself, so only the first instance handles input.
		if (instance) {
			Destroy(gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Space)) {
			if (SceneManager.GetActiveScene ().name == "splash") {
				SceneManager.LoadScene ("title");
				MusicManager.Instance.SlotBassline();
			} else if (SceneManager.GetActiveScene().name == "title") {
				SceneManager.LoadScene("main");
			}
		}
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();
		}
	}
}
