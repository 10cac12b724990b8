using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: builds the scene and runs it, one command a line from standard input, printing the
/// status after each wait. `--desktop` runs it as the desktop player, `--tilt` as the phone player
/// with no right stick.
/// </summary>
public static class Program {

	public static void Main(string[] args) {
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Scene.Build(Array.IndexOf(args, "--desktop") >= 0, Array.IndexOf(args, "--tilt") >= 0);
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) {
				continue;
			}
			try {
				Command(words);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
				Console.WriteLine("? " + line);
			}
		}
	}

	// Pixels are from the bottom left, as Input has them.
	static void Command(string[] words) {
		switch (words[0]) {
		case "wait":
			Engine.Run(Number(words[1]));
			Console.WriteLine(Status());
			break;
		case "touch":
			Input.SetTouch(int.Parse(words[1]), Number(words[2]), Number(words[3]));
			break;
		case "lift":
			Input.LiftTouch(int.Parse(words[1]));
			break;
		case "mouse":
			Input.SetPointer(Number(words[1]), Number(words[2]));
			break;
		case "press":
		case "release":
			Input.SetMouseButton(0, words[0] == "press");
			break;
		case "key":
			Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words[2] == "down");
			break;
		case "tilt":
			Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
			break;
		default:
			throw new ArgumentException(words[0]);
		}
	}

	static float Number(string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// One line: time, menu, player position and facing, camera pitch, panel, athan, share panel,
	/// tutorial, Tawaf arrows, glide and figures spawned.
	/// </summary>
	public static string Status() {
		Transform player = World.player;
		string panel = InfoBoxGui.infoBoxActive ? "\"" + InfoBoxGui.mainTitle + "\" scroll " + Scene.info.scrollIndex : "closed";
		// The left stick's hints are the tutorial's last.
		mobileControl control = player.GetComponent<mobileControl>();
		string tutorial = control == null ? "-" : control.moveTouchPad.tutorialEnded ? "ended" : "on";
		return string.Format("t={0:F1} menu={1} player={2} facing={3:F0} pitch={4:F0} panel={5} athan={6} share={7} tutorial={8} arrows={9} glide={10} figures={11}",
			Time.time, OnOff(World.menuCamera), player.position, player.eulerAngles.y, Pitch(), panel, OnOff(World.athanPlaying),
			ShareGui.shareGuiActive ? "open" : "closed", tutorial, OnOff(World.tawafArrows), OnOff(mobileControl.lerpToHitPosition),
			Spawned(Scene.walkers) + Spawned(Scene.prayers));
	}

	// Degrees above the horizon, negative below.
	static float Pitch() {
		float x = World.playerCamera.eulerAngles.x;
		return x > 180 ? 360 - x : 0 - x;
	}

	static int Spawned(Spawn_Script group) {
		int count = 0;
		if (group.spawnedGameObjects != null) {
			foreach (GameObject spawned in group.spawnedGameObjects) {
				if (spawned) {
					count++;
				}
			}
		}
		return count;
	}

	static string OnOff(bool on) {
		return on ? "on" : "off";
	}
}
