using UnityEngine;
using Xunit;

/// <summary>
/// The desktop player: walking, mouse look, Alt and click, and the info panel.
/// </summary>
public class DesktopTests : Play {

	static void Click(Transform target) {
		Vector2 point = OnScreen(target.position);
		Tap(point.x, point.y);
	}

	static void Hold(float x, float y, float seconds) {
		Down(0, new Vector2(x, y));
		Run(seconds);
		Up(0);
	}

	[Fact]
	public void DesktopWalksLooksAndClicksKiosksWhileAltIsHeld() {
		Build(true);
		Enter();
		Assert.NotNull(World.player.GetComponent<CharacterMotor>());
		Assert.False(Screen.showCursor);
		Stand(0, -20);
		// W walks at the motor's 6 units a second.
		Input.SetKey(KeyCode.W, true);
		Run(1);
		Input.SetKey(KeyCode.W, false);
		Assert.Equal(-14, World.player.position.z, 0);
		// 10 pixels of mouse turn 15 degrees; pitch stops at 60.
		Input.SetPointer(522, 110);
		Engine.Frame();
		Assert.Equal(15, World.player.eulerAngles.y, 1);
		Input.SetPointer(522, 900);
		Engine.Frame();
		Assert.Equal(300, World.playerCamera.eulerAngles.x, 1);
		// Alt shows the cursor and holds the view still.
		Input.SetKey(KeyCode.LeftAlt, true);
		Engine.Frame();
		Assert.True(Screen.showCursor);
		Input.SetPointer(600, 300);
		Engine.Frame();
		Assert.Equal(15, World.player.eulerAngles.y, 1);
		// A click on the athan kiosk within reach plays the athan; out of reach, nothing.
		Stand(-20, -25.5f);
		Click(Scene.athanButton.transform);
		Assert.False(World.athanPlaying);
		Stand(-20, -36);
		Click(Scene.athanButton.transform);
		Assert.True(World.athanPlaying);
		// On the info kiosk the camera turns to its sign and the panel opens.
		Stand(0, -36);
		Click(Scene.infoButton.transform);
		Run(1.5f);
		Assert.True(InfoBoxGui.infoBoxActive);
		Vector3 toSign = World.staticLookAtObjects[0].position - World.playerCamera.position;
		Assert.Equal(Quaternion.LookRotation(toSign).eulerAngles.x, World.playerCamera.eulerAngles.x, 0);
	}

	[Fact]
	public void InfoPanelGrowsLocksTheMotorScrollsByArrowsAndShrinksBack() {
		Build(true);
		Enter();
		Stand(0, -36);
		CharacterMotor motor = World.player.GetComponent<CharacterMotor>();
		Input.SetKey(KeyCode.LeftAlt, true);
		Engine.Frame();
		Click(Scene.infoButton.transform);
		Input.SetKey(KeyCode.LeftAlt, false);
		Run(1.5f);
		Assert.True(motor.guiActive);
		Assert.True(Screen.showCursor);
		// The down arrow scrolls 2 pixels a frame (32 frames from press to release), the up arrow back
		// to the top and no further.
		Hold(917, 142, 1);
		Assert.Equal(-64, Scene.info.scrollIndex);
		Hold(862, 142, 3);
		Assert.Equal(0, Scene.info.scrollIndex);
		Hold(917, 142, 20);
		int end = Scene.info.scrollIndex;
		Assert.InRange(end, -900, -300);
		Hold(917, 142, 1);
		Assert.Equal(end, Scene.info.scrollIndex);
		// The exit button shrinks it back into the kiosk over half a second.
		float cameraYaw = World.playerCamera.eulerAngles.y;
		Tap(917, 627);
		Assert.True(InfoBoxGui.infoBoxActive);
		Assert.False(Screen.showCursor);
		Run(0.6f);
		Assert.False(InfoBoxGui.infoBoxActive);
		Assert.False(motor.guiActive);
		Assert.Equal(cameraYaw, World.player.eulerAngles.y, 1);
		Input.SetKey(KeyCode.S, true);
		Run(0.5f);
		Assert.True(World.player.position.z < -37);
		Input.SetKey(KeyCode.S, false);
		// The Tawaf sign's look-at stands on the ground, so the camera looks down at it and keeps
		// that pitch after the exit.
		Stand(20, -36);
		Input.SetKey(KeyCode.LeftAlt, true);
		Engine.Frame();
		Click(Scene.tawafButton.transform);
		Input.SetKey(KeyCode.LeftAlt, false);
		Run(1.5f);
		float pitch = World.playerCamera.eulerAngles.x;
		Assert.InRange(pitch, 1, 90);
		Tap(917, 627);
		Run(0.6f);
		Assert.Equal(pitch, World.playerCamera.eulerAngles.x, 1);
	}
}
