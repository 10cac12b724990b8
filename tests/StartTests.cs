using UnityEngine;
using Xunit;

/// <summary>
/// World start, intro, ambient sound, moon and walk bob.
/// </summary>
public class StartTests : Play {

	[Fact]
	public void WorldStartSpawnsTheTouchControllerAboveTheStartPlatform() {
		Build();
		Engine.Frame();
		Assert.NotNull(World.player.GetComponent<mobileControl>());
		// Platform 1 at 2.6, plus the prefab's scale and 0.5.
		Assert.Equal(4.1f, World.player.position.y, 3);
		Assert.Equal(-40, World.player.position.z, 0);
		Assert.Same(World.player.GetChild(0).GetChild(0), World.playerCamera);
		Assert.All(World.characterClothTextures, texture => Assert.NotNull(texture));
		Assert.Equal(5, World.characterClothTextures.Length);
		Assert.Equal(5.5f, World.tod);
		Assert.Equal(3, QualitySettings.masterTextureLimit);
		// The Tawaf arrows turn at -100 degrees a second.
		World.tawafArrows = new GameObject("arrows");
		Run(0.5f);
		Assert.Equal(310, World.tawafArrows.transform.eulerAngles.y, 0);
	}

	[Fact]
	public void IntroFadesInThenEnterFliesToThePlayerAndHandsOver() {
		Build();
		Engine.Frame();
		Assert.True(BlackScreen.screenColor.a > 0.9f);
		// Enter is not taken during the fade.
		Run(0.3f);
		Tap(512, 110);
		Run(2);
		Assert.Equal(0, BlackScreen.screenColor.a);
		Assert.True(World.menuCamera);
		MenuCamera menu = (MenuCamera)Object.FindObjectsOfType(typeof(MenuCamera))[0];
		// The menu camera orbits the Kaaba with the player under it.
		Assert.Equal(40, new Vector2(menu.transform.position.x, menu.transform.position.z).magnitude, 1);
		Assert.Equal(menu.transform.position.x, World.player.position.x, 3);
		// Hour 5.5 is before day breaks, so the menu camera blooms.
		Assert.True(menu.GetComponent<MobileBloom>().enabled);
		Tap(512, 110);
		RunUntil(() => !World.menuCamera, 15);
		Run(0.1f);
		Assert.False(menu);
		Assert.True(World.tutTextures);
		MobileBloom bloom = World.playerCamera.GetComponent<MobileBloom>();
		Assert.Same(bloom, Scene.tod.bloom);
		// Hour 5.5 is before day breaks.
		Assert.True(bloom.enabled);
		Vector3 toKaaba = new Vector3(0, 8, 0) - World.playerCamera.position;
		Assert.Equal(Quaternion.LookRotation(toKaaba).eulerAngles.y, World.player.eulerAngles.y, 1);
		// By day the menu camera's bloom is off through the orbit.
		Build();
		Scene.tod.Tod = 8;
		Run(2);
		menu = (MenuCamera)Object.FindObjectsOfType(typeof(MenuCamera))[0];
		Assert.False(menu.GetComponent<MobileBloom>().enabled);
	}

	[Fact]
	public void AmbientSoundLoadsClipsBlendsDayAndNightAndFadesTheInside() {
		Build();
		Enter();
		Assert.All(AudioMixer.whisperVerse, clip => Assert.Equal(2, clip.length, 3));
		Assert.Equal("salam_1", AudioMixer.salam[1].name);
		Assert.Equal(1, AudioMixer.staticAthanVolume);
		Assert.Equal(0.5f, AudioMixer.staticFootStepsVolume);
		AudioSource[] ambient = GameObject.Find("mainAmbient").GetComponents<AudioSource>();
		Assert.Equal("ambient_3", ambient[3].clip.name);
		Assert.True(ambient[3].isPlaying);
		// Hour 5.5 is two thirds from night (4.5) to day (6).
		Assert.Equal(0.6f * 2 / 3, ambient[0].volume, 3);
		Assert.Equal(0.4f / 3, ambient[1].volume, 3);
		// In the courtyard the inside plays at its minimum share.
		Assert.Equal(0.2f * 0.7f, ambient[3].volume, 3);
		// 11 units past the arcades' inner face (at 50) is half the 22-unit fade, once the inside
		// has faded in over 5 s.
		Run(3);
		Teleport(0, -61);
		Engine.Frame();
		Assert.Equal(50, ambient[0].minDistance, 2);
		Assert.Equal(0.5f * 0.7f, ambient[3].volume, 3);
		// Halfway up from the top floor's start (17.2) to platform 3 (25.6) halves the outside.
		World.player.position = new Vector3(0, 21.4f, -40);
		Engine.Frame();
		Assert.Equal(0.3f * 0.5f, ambient[2].volume, 3);
		Assert.Equal(0.5f * 0.7f, ambient[3].volume, 3);
	}

	[Fact]
	public void MoonScalesByTheHour() {
		Build();
		Scene.tod.Tod = 3;
		Run(0.1f);
		Transform moon = GameObject.Find("moon").transform;
		// Hour 3 is halfway from the small (10) to the big moon (30).
		Assert.Equal(20, moon.localScale.x, 3);
		World.tod = 7;
		Run(0.1f);
		Assert.Equal(20, moon.localScale.x, 3);
	}

	[Fact]
	public void WalkBobFollowsThePlayersSpeedAndStepsPlayFootsteps() {
		Build();
		Enter();
		Animator bob = World.playerCamera.GetComponent<Animator>();
		AudioSource steps = World.playerCamera.GetComponent<AudioSource>();
		Assert.Equal(0, bob.speed);
		Run(1);
		Assert.False(steps.isPlaying);
		// A full push of the left stick walks at 4, so the bob runs at 4 × 0.3.
		World.player.eulerAngles = Vector3.zero;
		Down(1, new Vector2(150, 150));
		Run(0.2f);
		Down(1, new Vector2(150, 214));
		Run(0.5f);
		Assert.Equal(1.2f, bob.speed, 2);
		RunUntil(() => steps.isPlaying, 1);
		Assert.Equal(0.5f, steps.volume);
		Up(1);
	}
}
