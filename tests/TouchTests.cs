using UnityEngine;
using Xunit;

/// <summary>
/// The phone: kiosks, the info panel, the sticks, tilt and the iPad overlay.
/// </summary>
public class TouchTests : Play {

	static readonly Vector2 leftStick = new Vector2(150, 150);
	static readonly Vector2 rightStick = new Vector2(850, 300);

	[Fact]
	public void KiosksRunInTheirTriggerGlowNearAndPlayTheAthanAndArrows() {
		Build();
		Enter();
		Stand(0, -10);
		Assert.False(Scene.infoButton.enabled);
		Stand(0, -36);
		Assert.True(Scene.infoButton.enabled);
		Assert.True(Scene.infoButton.buttonActive);
		Assert.Equal(7, Scene.infoButton.buttonLight.intensity);
		// The Tawaf kiosk brings the arrows out near it, and takes them away a little farther.
		Stand(20, -36);
		Run(0.5f);
		Assert.Equal(0.8f, World.tawafArrows.renderer.material.color.a, 3);
		Assert.Equal(new Vector3(0, 2.6f, -12), World.tawafArrows.transform.position);
		Stand(20, -26);
		Run(0.3f);
		Assert.False(World.tawafArrows);
		// A tap on the athan kiosk plays the athan; a second one fades it out.
		Stand(-20, -36);
		AudioSource athan = GameObject.FindGameObjectWithTag("world").GetComponent<AudioSource>();
		Tap(OnScreen(Scene.athanButton.transform.position).x, OnScreen(Scene.athanButton.transform.position).y);
		Assert.True(World.athanPlaying);
		Assert.True(athan.isPlaying);
		Run(1);
		Tap(OnScreen(Scene.athanButton.transform.position).x, OnScreen(Scene.athanButton.transform.position).y);
		Run(0.5f);
		Assert.True(athan.volume < 0.6f);
		Run(0.5f);
		Assert.False(athan.isPlaying);
		Assert.False(World.athanPlaying);
	}

	[Fact]
	public void InfoPanelOpensOnATapScrollsByADragAndClosesByItsExit() {
		Build();
		Enter();
		Stand(0, -36);
		Vector2 sign = OnScreen(Scene.infoButton.transform.position);
		Tap(sign.x, sign.y);
		Run(1.5f);
		Assert.True(InfoBoxGui.infoBoxActive);
		Assert.Equal("Kaaba", InfoBoxGui.mainTitle);
		Assert.Equal(1, InfoBoxGui.guiColor.a);
		// The camera turns to the sign.
		Assert.True(World.playerCamera.eulerAngles.x > 270);
		// A finger resting elsewhere does not keep another from dragging the text.
		Down(0, new Vector2(20, 20));
		Drag(1, new Vector2(500, 250), new Vector2(500, 350), 0.2f);
		Assert.Equal(-100, Scene.info.scrollIndex);
		Up(0);
		// The text scrolls no further than its end.
		Drag(0, new Vector2(500, 200), new Vector2(500, 560), 0.2f);
		Drag(0, new Vector2(500, 200), new Vector2(500, 560), 0.2f);
		int end = Scene.info.scrollIndex;
		Assert.InRange(end, -900, -300);
		Drag(0, new Vector2(500, 200), new Vector2(500, 560), 0.2f);
		Assert.Equal(end, Scene.info.scrollIndex);
		// The exit button, top right of the panel.
		Tap(909, 624);
		Run(1.5f);
		Assert.False(InfoBoxGui.infoBoxActive);
		Assert.Equal(0, Scene.info.scrollIndex);
		Drag(1, leftStick, leftStick + new Vector2(0, 64), 0.5f);
		Assert.True(World.player.position.z > -35);
		// The short Tawaf text fits its box, so a drag leaves it where it is.
		Stand(20, -36);
		sign = OnScreen(Scene.tawafButton.transform.position);
		Tap(sign.x, sign.y);
		Run(1.5f);
		Assert.Equal("Tawaf", InfoBoxGui.mainTitle);
		Drag(0, new Vector2(600, 250), new Vector2(600, 350), 0.2f);
		Assert.Equal(0, Scene.info.scrollIndex);
	}

	[Fact]
	public void SticksWalkRunTurnPitchJumpGlideAndLeadThroughTheTutorial() {
		Build();
		Enter();
		Stand(0, -20);
		mobileControl control = World.player.GetComponent<mobileControl>();
		MyJoystick left = control.moveTouchPad;
		MyJoystick right = control.rotateTouchPad;
		// A full push walks at 4; past the stick's edge it runs at 8.
		Down(1, leftStick);
		Run(0.2f);
		Down(1, leftStick + new Vector2(0, 64));
		Run(0.3f);
		Assert.Equal(4, control.actualSpeed, 1);
		Down(1, leftStick + new Vector2(0, 140));
		Run(0.3f);
		Assert.Equal(8, control.actualSpeed, 1);
		Up(1);
		// The right stick turns the player 60 degrees a second and pitches the camera up to 70.
		float yaw = World.player.eulerAngles.y;
		Drag(2, rightStick, rightStick + new Vector2(64, 0), 1);
		Assert.InRange(World.player.eulerAngles.y - yaw, 60, 63);
		Drag(2, rightStick, rightStick + new Vector2(0, 64), 3);
		Assert.InRange(control.cameraPivot.eulerAngles.x, 288, 290);
		Drag(2, rightStick, rightStick + new Vector2(0, -64), 5);
		Assert.InRange(control.cameraPivot.eulerAngles.x, 70, 72);
		// A double tap on the right stick jumps.
		Drag(2, rightStick, rightStick, 0);
		Down(2, rightStick);
		Run(0.3f);
		Assert.True(World.player.position.y > 4.5f);
		Up(2);
		RunUntil(() => World.player.position.y < 4.11f, 3);
		// Both sticks used: once the iPad hint is gone, the tap hint comes.
		Assert.False(left.tutorialEnded);
		Run(4.5f);
		Assert.True(right.tutorialEnded);
		Stand(0, -20);
		Vector2 near = OnScreen(new Vector3(0, 2.6f, -16));
		Tap(near.x, near.y);
		Assert.False(mobileControl.lerpToHitPosition);
		Vector2 far = OnScreen(new Vector3(0, 2.6f, -8));
		Tap(far.x, far.y);
		Assert.True(mobileControl.lerpToHitPosition);
		Assert.NotNull(World.hitParticles);
		Run(1);
		Assert.InRange(World.player.position.z, -12, -8.5f);
		// Grabbing the left stick ends the glide, and the tutorial ends.
		Drag(1, leftStick, leftStick, 0.3f);
		Assert.False(mobileControl.lerpToHitPosition);
		Assert.Null(World.hitParticles);
		Run(1);
		Assert.True(left.tutorialEnded);
	}

	[Fact]
	public void TiltTurnsAndPitchesWithNoRightStick() {
		Build(false, true);
		Enter();
		Stand(0, -20);
		// Tilted past the thresholds: -(0.5 - 0.1) / 0.9 of 60 degrees a second to the left and
		// (0.8 - 0.6) / 0.4 of 40 up.
		Input.acceleration = new Vector3(-0.8f, 0.5f, -0.6f);
		Run(1);
		Assert.Equal(360 - 26.7f, World.player.eulerAngles.y, 0);
		Transform pivot = World.player.GetChild(0);
		Assert.Equal(340, pivot.eulerAngles.x, 0);
		// Tilted as far the other way, it turns as fast to the right: past north to 26.7 in 2 s.
		Input.acceleration = new Vector3(0, -0.5f, -1);
		Run(2);
		Assert.Equal(26.7f, World.player.eulerAngles.y, 0);
		// Lying flat turns nothing.
		Input.acceleration = new Vector3(0, 0, -1);
		Run(1);
		Assert.Equal(340, pivot.eulerAngles.x, 0);
	}

	[Fact]
	public void IPadHintShowsUntilBothSticksAreTouched() {
		Build();
		Enter();
		iPadGui iPad = (iPadGui)Object.FindObjectsOfType(typeof(iPadGui))[0];
		Run(1);
		Assert.True(iPad.iPadShowing);
		Drag(1, leftStick, leftStick, 0.2f);
		Run(3.5f);
		Assert.True(iPad.iPadShowing);
		Drag(2, rightStick, rightStick, 0.2f);
		Run(3.5f);
		Assert.False(iPad.iPadShowing);
	}
}
