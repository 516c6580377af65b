// The host's part: registers the scenes, loads splash and runs one frame each 20 ms, with the
// terminal's Space and Escape as key presses, until Application.Quit is called.
using System;
using System.Threading;
using UnityEngine;

Scenes.Register ();
Engine.Begin ("splash");
while (!Engine.QuitCalled) {
	while (Console.KeyAvailable) {
		ConsoleKey key = Console.ReadKey (true).Key;
		if (key == ConsoleKey.Spacebar) {
			Engine.Press (KeyCode.Space);
		} else if (key == ConsoleKey.Escape) {
			Engine.Press (KeyCode.Escape);
		}
	}
	Engine.Frame ();
	Thread.Sleep (TimeSpan.FromSeconds (Engine.Step));
}
