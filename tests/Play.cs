using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine and the scripts keep their state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the example's scene afresh for each test and plays it: frames, taps, drags, clicks.
/// </summary>
public abstract class Play {

	static Dictionary<FieldInfo, object> statics;

	// The scripts' statics as a fresh start has them, as Unity's reload gives them back.
	protected static void Build(bool desktop = false, bool tilt = false) {
		if (statics == null) {
			statics = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(World).Assembly.GetTypes()) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (!field.IsLiteral && !field.IsInitOnly && !type.IsGenericTypeDefinition) {
						statics[field] = field.GetValue(null);
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> entry in statics) {
			entry.Key.SetValue(null, entry.Value);
		}
		Scene.Build(desktop, tilt);
	}

	protected static void Run(float seconds) {
		Engine.Run(seconds);
	}

	// Runs until the condition holds, failing after the given seconds.
	protected static void RunUntil(Func<bool> condition, float seconds) {
		for (float t = 0; !condition(); t += Time.deltaTime) {
			Assert.True(t < seconds, "timed out");
			Engine.Frame();
		}
	}

	// The intro: the fade, Enter and the flight down to the player.
	protected static void Enter() {
		Run(1.5f);
		Tap(512, 110);
		RunUntil(() => !World.menuCamera, 15);
		Run(0.1f);
	}

	// A finger or the mouse, by the player's platform, down and straight up: a tap or a click.
	protected static void Tap(float x, float y) {
		Down(0, new Vector2(x, y));
		Up(0);
	}

	// Down and held past a tap, so that a stick takes it, then moved and held for the given seconds.
	protected static void Drag(int finger, Vector2 from, Vector2 to, float seconds) {
		Down(finger, from);
		Run(0.2f);
		Down(finger, to);
		Run(seconds);
		Up(finger);
	}

	protected static void Down(int finger, Vector2 point) {
		if (SystemInfo.deviceType == DeviceType.Desktop) {
			Input.SetPointer(point.x, point.y);
			Input.SetMouseButton(0, true);
		}
		else {
			Input.SetTouch(finger, point.x, point.y);
		}
		Engine.Frame();
	}

	protected static void Up(int finger) {
		if (SystemInfo.deviceType == DeviceType.Desktop) {
			Input.SetMouseButton(0, false);
		}
		else {
			Input.LiftTouch(finger);
		}
		Engine.Frame();
		Engine.Frame();
	}

	// Where a point of the world is on the screen, from the bottom left.
	protected static Vector2 OnScreen(Vector3 position) {
		return Camera.main.WorldToScreenPoint(position);
	}

	// Puts the player at a point of the ground floor, its centre 1.5 above it.
	protected static void Teleport(float x, float z) {
		World.player.position = new Vector3(x, 4.1f, z);
	}

	// Faces the player north, to the kiosks, from a point of the ground floor.
	protected static void Stand(float x, float z) {
		Teleport(x, z);
		World.player.eulerAngles = Vector3.zero;
		World.player.GetChild(0).localEulerAngles = Vector3.zero;
		Run(0.3f);
	}
}
