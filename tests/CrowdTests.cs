using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Crowd groups, looks, walking, praying and sitting figures, visibility and shadows.
/// </summary>
public class CrowdTests : Play {

	[Fact]
	public void GroupsSpawnOnEntryAtTheirPositionsAndGoOnLeavingTheLastTrigger() {
		Build();
		Enter();
		Teleport(-40, 0);
		Engine.Frame();
		// The system is weak: one of the two walkers.
		GameObject walker = Assert.Single(Scene.walkers.spawnedGameObjects);
		Assert.Equal(0, Vector3.Distance(new Vector3(-45, 2.6f, -5), walker.transform.position), 3);
		Assert.Same(Scene.walkers.transform, walker.transform.parent);
		// Out of the walkers, into the first compound trigger.
		Teleport(40, -10);
		Engine.Frame();
		Assert.False(walker);
		Assert.Null(Scene.walkers.spawnedGameObjects);
		GameObject[] prayers = Scene.prayers.spawnedGameObjects;
		Assert.Equal(3, prayers.Length);
		Assert.NotNull(prayers[1].GetComponent<Sitting_Group>());
		// The praying man, a leading figure, in the last slot.
		Assert.False(prayers[2].GetComponent<CharacterConfig>().follower);
		Assert.Equal(0, Vector3.Distance(new Vector3(42, 2.6f, 4), prayers[2].transform.position), 3);
		// Through the overlap into the second trigger alone: nothing spawns again or goes.
		Teleport(40, 0);
		Engine.Frame();
		Teleport(40, 10);
		Engine.Frame();
		Assert.Same(prayers, Scene.prayers.spawnedGameObjects);
		Assert.All(prayers, figure => Assert.True(figure));
		Teleport(40, 20);
		Engine.Frame();
		Assert.All(prayers, figure => Assert.False(figure));
		Teleport(40, 10);
		Engine.Frame();
		Assert.All(Scene.prayers.spawnedGameObjects, figure => Assert.True(figure));
		// A second box of the walkers' group, entered while in the first: one crowd, gone on leaving
		// the first, and leaving the second finds nothing to take.
		BoxCollider second = Scene.walkers.gameObject.AddComponent<BoxCollider>();
		second.isTrigger = true;
		second.center = new Vector3(0, 0, 20);
		second.size = new Vector3(30, 10, 30);
		Teleport(-40, 0);
		Engine.Frame();
		Teleport(-40, 10);
		Engine.Frame();
		Teleport(-40, 30);
		Engine.Frame();
		Assert.Empty(Object.FindObjectsOfType(typeof(FollowPath)));
		Teleport(-40, 50);
		Engine.Frame();
		Teleport(-40, 0);
		Engine.Frame();
		walker = Scene.walkers.spawnedGameObjects[0];
		Assert.NotNull(iTweenPath.GetPath("walk_a"));
		// The walker gives up its path's name before it goes, at the end of the frame.
		Scene.walkers.DestroyGameObjects();
		Assert.True(walker);
		Assert.Null(iTweenPath.GetPath("walk_a"));
	}

	[Fact]
	public void LooksArePickedAtRandomOrKeptInRangeAndTheBeardTakesTheFace() {
		Build();
		Enter();
		HashSet<int> cloths = new HashSet<int>();
		for (int i = 0; i < 20; i++) {
			GameObject[] figures = Respawn();
			cloths.Add(figures[2].GetComponent<CharacterConfig>().clothType);
			// A follower never wears cloth 0.
			Assert.NotEqual(0, figures[0].GetComponent<CharacterConfig>().clothType);
		}
		// The leading man wears all five at random.
		Assert.Equal(5, cloths.Count);
		// Set looks, hair and cloth out of range, the first beard.
		CharacterConfig set = Scene.prayers.prayingManPrefabs[0].GetComponent<CharacterConfig>();
		set.randomHair = set.randomClothes = set.randomBeard = false;
		set.hairType = 7;
		set.clothType = -1;
		set.beardType = 1;
		CharacterConfig man = Respawn()[2].GetComponent<CharacterConfig>();
		Assert.Equal(2, man.hairType);
		Assert.Equal(0, man.clothType);
		Assert.Same(World.characterHairTextures[2], man.bodyParts[0].renderer.material.mainTexture);
		Assert.Same(World.characterClothTextures[0], man.bodyParts[2].renderer.material.mainTexture);
		Assert.True(man.beards[0].renderer.enabled);
		Assert.False(man.beards[1].renderer.enabled);
		Assert.Same(World.characterFaceTextures[2], man.beards[0].renderer.material.mainTexture);
		Assert.Same(World.characterFaceTextures[2], man.bodyParts[1].renderer.material.mainTexture);
		Assert.True(man.transform.GetChild(0).GetComponent<Animator>().GetBool("Beard_1"));
	}

	[Fact]
	public void WalkerWalksItsPathStopsToChatWithThePlayerAheadAndTurnsBackAtTheEnd() {
		Build();
		Enter();
		Teleport(-40, 0);
		Engine.Frame();
		Transform follower = Scene.walkers.spawnedGameObjects[0].transform.GetChild(1);
		Transform model = follower.GetChild(0);
		Animator animator = model.GetChild(0).GetComponent<Animator>();
		// A blend asked for before the figure's first frame, as by another script's Start, is kept.
		model.GetChild(0).GetComponent<Animate>().SetBlendVariables("idle", 0.5f, 5);
		Run(1);
		Assert.Equal(0.5f, animator.GetFloat("idle"), 3);
		// The evened middle node is halfway, and all are at platform 1.
		Assert.Equal(0, Vector3.Distance(new Vector3(-45, 2.6f, 0), follower.GetComponent<iTweenPath>().nodes[1]), 3);
		Vector3 start = follower.position;
		Run(2);
		Assert.Equal(0, Vector3.Distance(start + new Vector3(0, 0, 2.4f), follower.position), 3);
		Assert.Equal(2.6f, follower.position.y, 3);
		// The player stands two units ahead.
		Teleport(-45, follower.position.z + 2);
		Run(1);
		float z = follower.position.z;
		Run(3);
		Assert.Equal(z, follower.position.z);
		Assert.True(animator.GetBool("talk idles"));
		// The player goes: it walks on.
		Teleport(-40, 0);
		Run(2);
		Assert.True(follower.position.z > z + 0.5f);
		Assert.False(animator.GetBool("stop walking"));
		// At the path's end it relaxes, then turns round and walks back.
		RunUntil(() => animator.GetBool("relax"), 20);
		Assert.Equal(10, follower.position.z, 3);
		float relaxed = Time.time;
		RunUntil(() => !animator.GetBool("relax"), 16);
		Assert.InRange(Time.time - relaxed, 10, 15);
		Assert.Equal(10, follower.position.z, 3);
		Assert.Equal(180, model.localEulerAngles.y, 3);
		Run(1);
		Assert.True(follower.position.z < 9);
	}

	[Fact]
	public void PrayingMenGoThroughTheCycleAndTheNearestWhispererIsHeardFarthest() {
		Build();
		Enter();
		Teleport(38, 2);
		Engine.Frame();
		Engine.Frame();
		Transform follower = Scene.prayers.spawnedGameObjects[0].transform.GetChild(0);
		Transform leader = Scene.prayers.spawnedGameObjects[2].transform.GetChild(0);
		AudioSource followerVoice = follower.GetComponent<AudioSource>();
		AudioSource leaderVoice = leader.GetComponent<AudioSource>();
		Assert.Equal(6, leaderVoice.maxDistance);
		Assert.NotNull(leader.GetComponent<AudioReverbZone>());
		Assert.Equal(AudioRolloffMode.Linear, followerVoice.rolloffMode);
		Assert.Equal(1, followerVoice.maxDistance);
		string[] heard = Log(60, leader, follower);
		string cycle = "to_arms_crossed arms_crossed whisper_0 praying_complete allahuakbar alhamd_0 whisper_0 praying_to_sitting allahuakbar"
			+ " sitting_breathing whisper_4 praying_sitting_short allahuakbar bow_reverse allahuakbar whisper_5 friedensGruss salam_0 salam_1"
			+ " stand_up allahuakbar start_again to_arms_crossed arms_crossed";
		Assert.Equal(cycle, heard[0]);
		Assert.Equal(cycle.Replace(" alhamd_0", "").Replace(" allahuakbar", ""), heard[1]);
		// Both whisper their verse again, the follower nearer the player.
		Run(3);
		Assert.Equal(4, followerVoice.maxDistance);
		// The leader is nearer now.
		Teleport(42, 2);
		Engine.Frame();
		Assert.Equal(4, leaderVoice.maxDistance);
		Assert.Equal(1, followerVoice.maxDistance);
	}

	[Fact]
	public void SittingFigureTakesARandomOrSetPoseAndFourMoreForTheSpeechMaster() {
		Build();
		Enter();
		HashSet<int> poses = new HashSet<int>();
		for (int i = 0; i < 12; i++) {
			poses.Add(Respawn()[1].GetComponent<Animator>().GetInteger("pose_index"));
		}
		Assert.Equal(new[] { 1, 2, 3, 4 }, poses.OrderBy(pose => pose));
		Sitting_Group set = Scene.prayers.spawnPrefabs[1].GetComponent<Sitting_Group>();
		set.randomPose = false;
		set.pose = 3;
		set.speachMaster = true;
		Animator animator = Respawn()[1].GetComponent<Animator>();
		Assert.Equal(7, animator.GetInteger("pose_index"));
		Assert.True(animator.GetBool("speach_master"));
	}

	[Fact]
	public void FarFiguresHideAndShadowsStayUnderTheHips() {
		Build();
		Enter();
		// The south-east corner of the walkers' trigger; the walker goes north, away.
		Teleport(-26, -14);
		Engine.Frame();
		Transform walker = Scene.walkers.spawnedGameObjects[0].transform;
		Transform rig = walker.GetChild(1).GetChild(0).GetChild(0);
		Renderer cloth = rig.GetChild(2).renderer;
		Run(2);
		Assert.True(cloth.enabled);
		RunUntil(() => !cloth.enabled, 20);
		Assert.True(Vector3.Distance(Camera.main.transform.position, rig.position) > 30);
		Teleport(-44, 8);
		Engine.Frame();
		Assert.True(cloth.enabled);
		// Standing at the path's end, its shadow is over the hips there.
		Run(1);
		Transform hips = rig.GetChild(3);
		Assert.Equal(0, Vector3.Distance(hips.position + new Vector3(0, 2.5f, 0), walker.GetChild(0).position), 3);
		Assert.Equal(10, hips.position.z, 3);
		// A praying man's shadow is placed once and stays when the hips move.
		Transform man = Respawn()[2].transform;
		Run(0.2f);
		Transform shadow = man.GetChild(1);
		hips = man.GetChild(0).GetChild(3);
		Assert.Equal(0, Vector3.Distance(hips.position + new Vector3(0, 2.5f, 0), shadow.position), 3);
		Vector3 placed = shadow.position;
		hips.position += Vector3.forward;
		Run(0.2f);
		Assert.Equal(placed, shadow.position);
	}

	// The player leaves and enters the prayers' second trigger; the figures have started.
	static GameObject[] Respawn() {
		Teleport(40, 20);
		Engine.Frame();
		Teleport(40, 10);
		Engine.Frame();
		Engine.Frame();
		return Scene.prayers.spawnedGameObjects;
	}

	// Runs the seconds, logging for each figure's rig the stages as they come on and the clips as
	// they start, any Allahu akbar as one.
	static string[] Log(float seconds, params Transform[] rigs) {
		string[] stages = { "to_arms_crossed", "arms_crossed", "praying_complete", "praying_to_sitting", "sitting_breathing", "praying_sitting_short", "bow_reverse", "friedensGruss", "stand_up", "start_again" };
		List<string>[] logs = rigs.Select(rig => new List<string>()).ToArray();
		HashSet<string> on = new HashSet<string>();
		AudioClip[] playing = new AudioClip[rigs.Length];
		for (float t = 0; t < seconds; t += Time.deltaTime) {
			Engine.Frame();
			for (int i = 0; i < rigs.Length; i++) {
				Animator animator = rigs[i].GetComponent<Animator>();
				foreach (string stage in stages) {
					if (animator.GetBool(stage) && on.Add(i + stage)) {
						logs[i].Add(stage);
					}
					else if (!animator.GetBool(stage)) {
						on.Remove(i + stage);
					}
				}
				AudioSource voice = rigs[i].GetComponent<AudioSource>();
				AudioClip clip = voice.isPlaying ? voice.clip : null;
				if (clip && clip != playing[i]) {
					logs[i].Add(clip.name.StartsWith("allahuakbar") ? "allahuakbar" : clip.name);
				}
				playing[i] = clip;
			}
		}
		return logs.Select(log => string.Join(" ", log)).ToArray();
	}
}
