/*
 * Runs one praying figure: a chain of animator states advanced by timed callbacks, with whispered
 * or recited clips and lip-sync states played alongside. ChangeAnimationTo waits, then calls a
 * method on the same GameObject by name through SendMessage, so each step schedules the next.
 * firstPartDone, prayingDone and friedensGruss pick the branch taken by the repeated arms-crossed
 * and sitting steps, and StartAgain clears them to loop. Followers, as marked by CharacterConfig,
 * whisper quieter over a shorter range and skip the recitations, while every figure competes
 * through AudioMixer.mainWhisperGuy so the nearest whispering figure reaches the player from
 * farther away.
 */
using UnityEngine;
using System.Collections;

public class Praying : MonoBehaviour
{
    private Transform myTransform;
    private Animate animate;
    private bool firstPartDone;
    private bool prayingDone;
    private bool friedensGruss;
    private bool startAgain;
    private AudioSource audioSource;
    private CharacterConfig characterConfig;
    public bool randomAnimationOffset;
    /// <summary>
    /// True until the first StartAgain; only then can AnimationOffset add a random delay.
    /// </summary>
    private bool firstLoopCycle;

    void Awake()
    {
        myTransform = transform;
        // The parent must carry a CharacterConfig; it decides the follower behaviour throughout.
        characterConfig = myTransform.parent.GetComponent<CharacterConfig>();
        audioSource = GetComponent<AudioSource>();
        ListPrayingMen();
    }
		
    void Start()
    {
        animate = GetComponent<Animate>();	
        firstLoopCycle = true;
        // First step: after five seconds, plus any random offset, the figure crosses its arms.
        Standing(5);
        ResetScriptBools();
        // A random value in 0..1 for the whisper index parameter.
        animate.SetValue("whispernIndex", Random.Range(0f, 1f));
        ConfigMasterPrayer();
        animate.State("praying", true);
    }

    void Update()
    {
        ChangePrayRollOff();
    }

    void ConfigMasterPrayer()
    {
        if (!characterConfig.follower)
        {
            // The leading figure is audible up to 6 units and gets a reverb zone from 10 to 15
            // units.
            audioSource.maxDistance = 6;
            AudioReverbZone reverbZone = gameObject.AddComponent<AudioReverbZone>();
            reverbZone.reverbPreset = AudioReverbPreset.ParkingLot;
            reverbZone.minDistance = 10;
            reverbZone.maxDistance = 15;
        }
        else
        {
            // Followers fall off linearly between 0.5 and 1 unit, at half the whisper volume.
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            audioSource.minDistance = 0.5f;
            audioSource.maxDistance = 1;
            audioSource.volume = AudioMixer.staticWhisperVolume / 2;
        }
    }

    void ChangeMainWhisperGuy(float distanceToPlayer)
    {
        AudioMixer.mainWhisperGuy = myTransform;

        // The new main whisperer is audible up to 4 units.
        AudioMixer.mainWhisperGuy.GetComponent<AudioSource>().maxDistance = 4;   
    }

    void ChangePrayRollOff()
    {
        // A figure competes only while it has a whisper clip and the player is within 7 units; it
        // takes over when it is at least as close as the current main whisperer, whose range drops
        // back to 1.
        if (audioSource.clip && audioSource.clip.name.Contains("whisper"))
        {
            float distance = Vector3.Distance(myTransform.position, World.player.position);
            if (distance < 7)
            {
                if (!AudioMixer.mainWhisperGuy)
                {
                    ChangeMainWhisperGuy(distance);
                }
                else
                {
                    float mainWhisperDistance = Vector3.Distance(AudioMixer.mainWhisperGuy.position, World.player.position);                    
                    if (distance <= mainWhisperDistance)
                    {
                        AudioMixer.mainWhisperGuy.GetComponent<AudioSource>().maxDistance = 1;
                        ChangeMainWhisperGuy(distance);
                    }
                }
            }
        }
        else if (characterConfig.follower)
        {
            audioSource.maxDistance = 1;
        }
        else
        {
            audioSource.maxDistance = 6;
        }
    }

    void ListPrayingMen()
    {
        if (World.prayingMen == null)
        {
            // Created by the first figure to wake; each later one appends itself.
            World.prayingMen = new System.Collections.ArrayList();
        }
        World.prayingMen.Add(myTransform);
    }

    void ResetScriptBools()
    {
        firstPartDone = false;
        prayingDone = false;
        friedensGruss = false;
        startAgain = false;
    }

    void ResetAnimatorBools()
    {
        animate.State("to_arms_crossed", false);
        animate.State("arms_crossed", false);
        animate.State("praying_complete", false);
        animate.State("praying_to_sitting", false);
        animate.State("praying_sitting_short", false);
        animate.State("sitting_breathing", false);
        animate.State("bow_reverse", false);
        animate.State("friedensGruss", false);
        animate.State("stand_up", false);
    }

    void ResetAllBools()
    {
        ResetScriptBools();
        ResetAnimatorBools();
    }

    #region AudioClips
    public IEnumerator PlayAudio(AudioClip gebetAudio, float volume, float waitTime)
    {
        // The clip and volume are only set after the wait, so a clip scheduled earlier still plays
        // until then.
        yield return new WaitForSeconds(waitTime);
        audioSource.clip = gebetAudio;
        audioSource.volume = volume;
        audioSource.Play();

		
    }

    public float GebetLength(AudioClip gebetAudio)
    {
        return gebetAudio.length;
    }

    #endregion
    #region AnimationCallbacks
    private IEnumerator ChangeAnimationTo(string actionMethod, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // SendMessage calls the named method on every component of this GameObject.
        gameObject.SendMessage(actionMethod);
    }

    private float AnimationOffset()
    {
        float offset = 0;
        // Only on the first cycle with randomAnimationOffset, adding 1.5 to 2 s so figures do not
        // move in step.
        if (randomAnimationOffset && firstLoopCycle)
        {
            offset = Random.Range(1.5f, 2.0f);
        }

        return offset;
    }

    private void Standing(float standingTime)
    {
        StartCoroutine(ChangeAnimationTo("ToArmsCrossed", standingTime + AnimationOffset()));
    }

    private void ToArmsCrossed()
    {			
        animate.State("to_arms_crossed", true);
    }

    private IEnumerator PlayLipSyncAnimation(string animationState, AudioClip audioClip, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        animate.State(animationState, true);
        // The lip-sync state turns off half a second after the clip ends.
        StartCoroutine(ResetLipSync(animationState, audioClip.length + 0.5f));
    }

    private void ArmsCrossed()
    {
        animate.State("arms_crossed", true);
        animate.State("praying_complete", false);
        animate.State("start_again", false);

        float gebetPause = 2;
        AudioClip gebetAudio = AudioMixer.whisperVerse[0];
        // With clip length L the step lasts L + 4 s: audio starts after the 2 s pause and ends 2 s
        // before the next step, e.g. a 10 s clip plays from 2 to 12 s and the next step comes at
        // 14 s.
        float arms_crossed_active_time = GebetLength(gebetAudio) + gebetPause * 2;

        // The first pass leads to PrayingComplete, which sets firstPartDone; later passes lead to
        // sitting.
        if (!firstPartDone)
        {
            StartCoroutine(ChangeAnimationTo("PrayingComplete", arms_crossed_active_time));
        }
        else
        {
            StartCoroutine(ChangeAnimationTo("PrayingToSitting", arms_crossed_active_time));
        }

        // Followers whisper at half the whisper volume.
        StartCoroutine(PlayAudio(gebetAudio, characterConfig.follower ? AudioMixer.staticWhisperVolume / 2 : AudioMixer.staticWhisperVolume, gebetPause));
        StartCoroutine(PlayLipSyncAnimation("whispern", gebetAudio, gebetPause));
    }

    private void PrayingComplete()
    {
        animate.State("praying_complete", true);
        firstPartDone = true;
    }

    private void PrayingToSitting()
    {
        animate.State("praying_to_sitting", true);
    }

    private void SittingAndBreathing()
    {
        animate.State("sitting_breathing", true);
        animate.State("praying_sitting_short", false);
        animate.State("friedensGruss", false);

        float gebetPause = 1;
        AudioClip gebetAudioClip = null;
        bool lipSync = true;

        // The first sitting pass schedules the second bow. After BowReverse sets friedensGruss,
        // the greeting follows. Otherwise the figure stands up after 10 s with no audio.
        if (!prayingDone)
        {
            gebetAudioClip = AudioMixer.whisperVerse[4];
            float sitting_active_time = gebetAudioClip.length + gebetPause * 2;
            StartCoroutine(ChangeAnimationTo("SecondSittingBow", sitting_active_time));
        }
        else if (friedensGruss)
        {
            gebetAudioClip = AudioMixer.whisperVerse[5];
            float sitting_active_time = gebetAudioClip.length + gebetPause * 2;
            StartCoroutine(ChangeAnimationTo("FriedensGruss", sitting_active_time));
        }
        else
        {
            lipSync = false;
            StartCoroutine(ChangeAnimationTo("StandUp", 10));    
        }

        if (lipSync)
        {
            StartCoroutine(PlayAudio(gebetAudioClip, AudioMixer.staticGebetVolume, gebetPause));
            StartCoroutine(PlayLipSyncAnimation("whispern", gebetAudioClip, gebetPause));
        }
    }

    private void SecondSittingBow()
    {
        animate.State("praying_sitting_short", true);
        // Marks the sitting prayer as done, so the next sitting pass takes another branch.
        prayingDone = true;
    }

    private void BowReverse()
    {
        animate.State("bow_reverse", true);
        // Arms the greeting branch for the next sitting pass.
        friedensGruss = true;
    }

    private void FriedensGruss()
    {
        animate.State("friedensGruss", true);
        // Cleared so the following sitting pass goes on to StandUp.
        friedensGruss = false;
    }

    private void StandUp()
    {
        animate.State("stand_up", true);
    }

    private void StartAgain()
    {
        // Ends the first cycle so later loops start without the random offset, then clears script
        // and animator flags before restarting at Standing.
        firstLoopCycle = false;
        ResetAllBools();
        animate.State("start_again", true);
        Standing(5);		
    }
    #endregion
    #region SalaSalaamAudio
    private void PlayLipSyncWithIndex(string lipSyncState, string lipSyncStateIndexer, AudioClip gebetAudio, float lipSyncIndex)
    {
        StartCoroutine(PlayLipSyncAnimation(lipSyncState, gebetAudio, 0));
        // The indexer selects which variant the lip-sync state shows; PlaySalam passes the raw
        // clip index.
        animate.SetValue(lipSyncStateIndexer, lipSyncIndex);
    }

    private void PlaySalam(int gebetIndex)
    {
        StartCoroutine(PlayAudio(AudioMixer.salam[gebetIndex], AudioMixer.staticGebetVolume, 0));    
        PlayLipSyncWithIndex("salam", "salamIndex", AudioMixer.salam[gebetIndex], gebetIndex);
    }

    #endregion

    private IEnumerator ResetLipSync(string lipSync, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        animate.State(lipSync, false);
    }

    private void PlayAllaAkbar()
    {
        if (!characterConfig.follower)
        {
            int randomIndex = Random.Range(0, AudioMixer.aluAkbar.Length);
            StartCoroutine(PlayAudio(AudioMixer.aluAkbar[randomIndex], AudioMixer.staticGebetVolume, 0));
            // The index is scaled into 0..1, e.g. index 2 of 4 clips gives 0.5.
            PlayLipSyncWithIndex("allahuakbar", "allahuakbarRandom", AudioMixer.aluAkbar[randomIndex], randomIndex / (float)AudioMixer.aluAkbar.Length);
        }
    }

    private void PlayAlhamd()
    {
        // Followers never recite; only the leading figure plays this clip.
        if (!characterConfig.follower)
        {
            StartCoroutine(PlayAudio(AudioMixer.alhamd[0], AudioMixer.staticGebetVolume, 0));
            animate.State("alhamd", true);
            StartCoroutine(ResetLipSync("alhamd", AudioMixer.alhamd[0].length + 0.5f));
        }
    }

    private void PlayWhisperAudio(int whisperIndex)
    {
        AudioClip whisperAudio = AudioMixer.whisperVerse[whisperIndex];
        StartCoroutine(PlayAudio(whisperAudio, characterConfig.follower ? AudioMixer.staticWhisperVolume / 2 : AudioMixer.staticWhisperVolume, 0));
        StartCoroutine(PlayLipSyncAnimation("whispern", whisperAudio, 0));
    }

    private void ChangeAnimationSpeed(float speed)
    {
        animate.AnimationSpeed(speed);
    }
}
