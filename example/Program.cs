// The example: builds the main menu scene, then runs one command a line from standard input, each
// then running a frame (see README), until the input ends or the scripts call Application.Quit().
using UnityEngine;

MenuScene scene = new MenuScene ();
string line;
while (!Application.hasQuit && (line = Console.ReadLine ()) != null) {
	try {
		if (!scene.Run (line)) {
			Console.WriteLine ("unknown command or handler: " + line);
		}
	} catch (Exception e) {
		Console.WriteLine ("cannot run \"" + line + "\": " + e.Message);
	}
}
