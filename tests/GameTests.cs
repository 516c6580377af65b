/*
 * Drives the example scenes through the stub engine and checks what the game does, using the scene
 * name, Crowd's counters, Animator bools and the lines printed to the console. Every test shares
 * the engine's static state, so the assembly turns off parallel tests, and the constructor's
 * Engine.Begin resets that state for each test. The helpers always press a key before running a
 * frame, because Press only queues the key for the next Frame. Until and Run advance time in fixed
 * steps, so the timing checks line up with clip lengths and delays set in Scenes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game at splash with the start program's scenes and runs the stand-in's
/// frames without waiting; the terminal's lines are read back from Output.
/// </summary>
public class GameTests {
	/// <summary>
	/// Console.SetOut sends every stub print here; clearing its StringBuilder lets a test count
	/// only the lines printed after that point.
	/// </summary>
	StringWriter Output = new StringWriter ();

	public GameTests () {
		Console.SetOut (Output);
		Scenes.Register ();
		Engine.Begin ("splash");
	}

	/// <summary>
	/// Frame moves the queued key into down, so GetKeyDown sees it during this one frame and
	/// GetKeyUp sees it in the next.
	/// </summary>
	static void Press (KeyCode key) {
		Engine.Press (key);
		Engine.Frame ();
	}

	/// <summary>
	/// Runs roughly seconds divided by Step frames, about 50 for one second.
	/// </summary>
	static void Run (float seconds) {
		for (float left = seconds; left > 0; left -= Engine.Step) {
			Engine.Frame ();
		}
	}

	/// <summary>
	/// The condition is checked before each frame, so a condition that is already true runs no
	/// frames; after about seconds' worth of frames the test fails with "timed out".
	/// </summary>
	static void Until (Func<bool> done, float seconds = 30) {
		for (float left = seconds; !done (); left -= Engine.Step) {
			Assert.True (left > 0, "timed out");
			Engine.Frame ();
		}
	}

	/// <summary>
	/// Two Spaces go from splash to title to main, and the extra frame runs Start on the main
	/// scene's new behaviours before Crowd is looked up.
	/// </summary>
	static Crowd ToMain () {
		Press (KeyCode.Space);
		Press (KeyCode.Space);
		Engine.Frame ();
		return GameObject.Find ("Crowd").GetComponent<Crowd> ();
	}

	static bool Waving (GameObject seat) {
		return seat.GetComponent<Animator> ().GetBool ("wave");
	}

	static bool PitTrigger (string trigger) {
		return GameObject.Find ("pit_sprite").GetComponent<Animator> ().GetBool (trigger);
	}

	/// <summary>
	/// Lines are trimmed so a "\r\n" ending still matches, and only whole lines count.
	/// </summary>
	int Count (string line) {
		return Output.ToString ().Split ('\n').Count (printed => printed.TrimEnd () == line);
	}

	[Fact]
	public void SpaceMovesSplashToTitleToMainAndEscapeQuits () {
		Press (KeyCode.Space);
		// Frame loads a pending scene at its end, so the new name shows right after the same
		// Press.
		Assert.Equal ("title", SceneManager.GetActiveScene ().name);
		Engine.Frame ();
		Assert.Equal (1, Count ("play bassline"));
		Press (KeyCode.Space);
		Assert.Equal ("main", SceneManager.GetActiveScene ().name);
		Press (KeyCode.Escape);
		Assert.True (Engine.QuitCalled);
	}

	[Fact]
	public void MainHoldsThreeRowsOfTwelveWithOnePlayer () {
		Crowd crowd = ToMain ();
		GameObject[][] rows = crowd.rows.Select (row => row.GetComponent<CrowdieRow> ().rowOfCrowdies.ToArray ()).ToArray ();
		Assert.Equal (new[] { 12, 12, 12 }, rows.Select (row => row.Length));
		GameObject player = Assert.Single (rows.SelectMany (row => row), seat => seat.GetComponent<crowdie> ().isPlayerControlled);
		// Scenes sets mainPlayerLoc to (1, 6): row 1, seat 6.
		Assert.Same (rows[1][6], player);
		Assert.Equal (new Vector3 (1, 1, 1), player.transform.localScale);
		GameObject end = rows[0][0], middle = rows[0][5];
		// The end seat is darker in red and placed higher than the middle seat.
		Assert.True (end.GetComponent<SpriteRenderer> ().color.r < middle.GetComponent<SpriteRenderer> ().color.r);
		Assert.True (end.transform.position.y > middle.transform.position.y);
	}

	[Fact]
	public void AWaveCountsAndTravelsAlongTheRow () {
		Crowd crowd = ToMain ();
		Until (() => crowd.wavesCounterObj.text == "1");
		GameObject[] seats = crowd.rows[0].GetComponent<CrowdieRow> ().rowOfCrowdies.ToArray ();
		for (int i = 0; i < seats.Length; i++) {
			// Each seat must start waving within a second while the next seat has not started yet,
			// which shows the wave moving seat by seat from index 0.
			Until (() => Waving (seats[i]), 1);
			Assert.True (i == seats.Length - 1 || !Waving (seats[i + 1]));
		}
		Until (() => !Waving (seats[seats.Length - 1]), 1);
	}

	[Fact]
	public void SpaceInTheWindowScoresOnce () {
		Crowd crowd = ToMain ();
		// A window in pressWindows means a press now falls inside it.
		Until (() => crowd.pressWindows.Count > 0);
		Press (KeyCode.Space);
		Assert.True (PitTrigger ("succeed"));
		Assert.NotNull (GameObject.Find ("WaveSuccess"));
		Assert.Equal (1, Count ("play cheer"));
		Run (.1f);
		// A second Space 0.1 s later must not print SUCCESS! again.
		Press (KeyCode.Space);
		Assert.Equal (1, Count ("SUCCESS!"));
		Run (1);
		Assert.Null (GameObject.Find ("WaveSuccess"));
	}

	[Fact]
	public void AWindowPassedCountsAFailAndRestartsBassAndDrums () {
		Crowd crowd = ToMain ();
		Until (() => crowd.pressWindows.Count > 0);
		// Clearing here leaves only the bass and drums play that comes after the missed window.
		Output.GetStringBuilder ().Clear ();
		Until (() => crowd.failCounter == 1);
		Assert.True (PitTrigger ("fail"));
		Assert.Equal (1, Count ("play bass and drums"));
	}

	[Fact]
	public void TheThirdMissEndsTheGameUntilSpaceOrTwentySeconds () {
		Crowd crowd = ToMain ();
		Until (() => crowd.failCounter == 3);
		Assert.NotNull (GameObject.Find ("GameOver"));
		Assert.True (PitTrigger ("endgame"));
		Press (KeyCode.Space);
		Assert.Equal ("title", SceneManager.GetActiveScene ().name);

		crowd = ToMain ();
		Until (() => crowd.failCounter == 3);
		// With the game over, 19.9 s keeps main and 0.2 s more passes 20 s, which goes back to
		// title.
		Run (19.9f);
		Assert.Equal ("main", SceneManager.GetActiveScene ().name);
		Run (.2f);
		Assert.Equal ("title", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void MusicChangesAtClipBoundaries () {
		Press (KeyCode.Space);
		Engine.Frame ();
		MusicManager music = MusicManager.Instance;
		// Each track's clip lasts 8 s, so the big sound must not start before 7.9 s but must start
		// within 0.2 s after that.
		music.GameStarted ();
		Until (() => Count ("play bass and drums") == 1);
		Until (() => Count ("play long loop") == 1);
		music.GameOver ();
		Assert.Equal (2, Count ("play bassline"));
		music.SlotBigSound ();
		Run (7.9f);
		Assert.Equal (0, Count ("play big sound"));
		Until (() => Count ("play big sound") == 1, .2f);
	}

	[Fact]
	public void TwoKnifeSoundsPlayEachOfThePitsSources () {
		ToMain ();
		PitController pit = GameObject.Find ("pit_sprite").GetComponent<PitController> ();
		pit.randomKnifeSound ();
		pit.randomKnifeSound ();
		Assert.Equal (1, Count ("play knife 1"));
		Assert.Equal (1, Count ("play knife 2"));
	}

	[Fact]
	public void APressJustOutsideTheWindowDoesNotPass () {
		// Built without a scene: a start one Step ahead makes the press too early, and an end one
		// Step back makes it too late and a failure.
		PlayerPressWindow window = new PlayerPressWindow (.5f, .2f);
		window.pressTimestampStart = Time.time + Engine.Step;
		Assert.False (window.processPress ());
		window.pressTimestampStart = Time.time - 1;
		window.pressTimestampEnd = Time.time - Engine.Step;
		Assert.False (window.processPress ());
		Assert.True (window.didPlayerFail ());
	}

	[Fact]
	public void QueueNextOnTheLastTrackKeepsItPlaying () {
		Press (KeyCode.Space);
		MusicManager music = MusicManager.Instance;
		music.GameStarted ();
		Until (() => Count ("play long loop") == 1);
		music.QueueNext ();
		Output.GetStringBuilder ().Clear ();
		// 9 s is longer than one 8-second clip, so exactly one replay of long loop is printed.
		Run (9);
		Assert.Equal ("play long loop", Output.ToString ().Trim ());
	}

	[Fact]
	public void CrowdStartThrowsUnlessThePlayersRowIsBelowNumRows () {
		Press (KeyCode.Space);
		Press (KeyCode.Space);
		// Set after main has loaded but before the frame that runs Crowd's Start; x = 3 equals
		// numRows.
		GameObject.Find ("Crowd").GetComponent<Crowd> ().mainPlayerLoc = new Vector2 (3, 6);
		Exception thrown = Assert.Throws<Exception> (() => Engine.Frame ());
		Assert.Equal ("main player x must be less than number of rows", thrown.Message);
	}
}
