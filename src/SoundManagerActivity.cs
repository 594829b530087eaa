/*
 * A singleton Unity component that loads the game's audio clips into static fields and plays them:
 * effects on a pool of ten AudioSources, music on two sources that crossfade. getInstance creates
 * the GameObject on first use and registers it with ActivityManager; Awake builds the sources,
 * loads the clips and starts a half-second timer during which PlaySound requests are dropped. Play
 * requests start coroutines that wait out their delay before choosing a source. The fade
 * coroutines raise and lower the fading flags, which PlayMusicCoroutine reads to cancel the fades
 * it has recorded in music_fades.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManagerActivity: Activity
{
    /// <summary>
    /// Size of the effect pool; every loop over channels runs to this count, so it must match the
    /// array length.
    /// </summary>
    protected const int channelNumber = 10;
    /// <summary>
    /// Assigned only by getInstance; Awake does not set it, so an instance added any other way is
    /// not the one handed out.
    /// </summary>
    protected static SoundManagerActivity _instance;

    /// <summary>
    /// These statics stay null until Awake runs, and each Awake overwrites them; Resources.Load
    /// with a cast through as leaves a field null when its asset is missing.
    /// </summary>
    public static AudioClip main_theme;
    public static AudioClip music_Woods;
    public static AudioClip music_Fortress;
    public static AudioClip music_Desert;
    public static AudioClip music_Graveyard;
    public static AudioClip lose;
    public static AudioClip win;
    public static AudioClip Death;
    public static AudioClip Spell2;
    public static AudioClip ghost;
    public static AudioClip raise;
    public static AudioClip arrow_impact;
    public static AudioClip attack1;
    public static AudioClip Big_attack;
    public static AudioClip Crowd_bassdrum;
    public static AudioClip crowd_chants;
    public static AudioClip drop_gold;
    public static AudioClip Fireimpact;
    public static AudioClip Goal_crowd;
    public static AudioClip Iceimpact;
    public static AudioClip item_special;
    public static AudioClip kick1;
    public static AudioClip kick2;
    public static AudioClip kick3;
    public static AudioClip spin_wheel_ride;
    public static AudioClip spin_wheel_start;
    public static AudioClip match_end;
    public static AudioClip match_start;
    public static AudioClip pass1;
    public static AudioClip pass2;
    public static AudioClip skeleton1;
    public static AudioClip skeleton2;
    public static AudioClip skeleton3;
    public static AudioClip Spell;
    public static AudioClip time_out;
    public static AudioClip unlock;
    public static AudioClip voice_ahh;
    public static AudioClip voice_attack;
    public static AudioClip voice_crawling;
    public static AudioClip voice_haa;
    public static AudioClip Button;
    public static AudioClip ButtonLight;
    public static AudioClip Close;
    public static AudioClip voice_humm;
    public static AudioClip voice_hurt2;
    public static AudioClip voice_uhm;
    public static AudioClip voice_yahuu;
    public static AudioClip tackle;
    public static AudioClip SuperKick;
    public static AudioClip explosion1;
    public static AudioClip Box_break;
    public static AudioClip electric;
    public static AudioClip no_mana;
    public static AudioClip change_player;
    public static AudioClip Rain;
    public static AudioClip BubbleButton;
    public static AudioClip remoline;
    public static AudioClip spin_wheel_result;

    /// <summary>
    /// New music goes to channelMusic1 when it is idle, otherwise to channelMusic2, and the other
    /// source is faded out.
    /// </summary>
    public AudioSource channelMusic1;
    protected AudioSource channelMusic2;
    /// <summary>
    /// Allocated here at full length but filled with AudioSources only in Awake.
    /// </summary>
    public AudioSource[] channels = new AudioSource[channelNumber];
    /// <summary>
    /// True while a fade coroutine is changing that music source; cleared when the fade ends or
    /// when PlayMusicCoroutine stops the fades.
    /// </summary>
    protected bool fading_channel1;
    protected bool fading_channel2;
    /// <summary>
    /// Holds the fades started by PlayMusicCoroutine and StopMusic; fades from StartSoundFadeOut
    /// are not recorded here.
    /// </summary>
    protected List<Coroutine> music_fades = new List<Coroutine>();

    /// <summary>
    /// Gates only PlaySound; PlayMusic plays during the wait.
    /// </summary>
    private bool ini_wait = true;

    public bool b_music_muted;
    public bool b_sounds_muted;

    /// <summary>
    /// AddComponent runs Awake at once, so the sources and clips exist before the instance is
    /// registered and returned.
    /// </summary>
    public static SoundManagerActivity getInstance()
    {
        //singleton
        if (_instance == null)
        {
            _instance = new GameObject("SoundManagerActivity").AddComponent<SoundManagerActivity>();
            ActivityManager.getInstance().register(_instance);
            moveToActivitiesGroup(_instance);
            ActivityManager.getInstance().addActivityToExceptionList(_instance);
        }
        return _instance;
    }


    /// <summary>
    /// All twelve AudioSources sit on this one GameObject; the effect channels are created before
    /// the two music sources.
    /// </summary>
    protected virtual void Awake()
    {
        for (int i = 0; i < channelNumber; i++)
        {
            channels[i] = gameObject.AddComponent<AudioSource>();
            ConfigureChannel(channels[i]);
        }
        channelMusic1 = gameObject.AddComponent<AudioSource>();
        ConfigureChannel(channelMusic1);

        channelMusic2 = gameObject.AddComponent<AudioSource>();
        ConfigureChannel(channelMusic2);

        main_theme = Resources.Load("Sounds/music/Main") as AudioClip;

        music_Woods = Resources.Load("Sounds/music/Woods") as AudioClip;
        music_Desert = Resources.Load("Sounds/music/Desert") as AudioClip;
        music_Graveyard = Resources.Load("Sounds/music/Graveyard") as AudioClip;
        music_Fortress = Resources.Load("Sounds/music/Fortress") as AudioClip;

        lose = Resources.Load("Sounds/music/Lose") as AudioClip;
        win = Resources.Load("Sounds/music/Win") as AudioClip;
        Death = Resources.Load("Sounds/music/Death") as AudioClip;

        arrow_impact = Resources.Load("Sounds/fx/arrow_impact") as AudioClip;
        Big_attack = Resources.Load("Sounds/fx/Big_attack") as AudioClip;
        Crowd_bassdrum = Resources.Load("Sounds/fx/Crowd_bassdrum") as AudioClip;
        drop_gold = Resources.Load("Sounds/fx/drop_gold") as AudioClip;
        Fireimpact = Resources.Load("Sounds/fx/Fireimpact") as AudioClip;
        Goal_crowd = Resources.Load("Sounds/fx/Goal_crowd") as AudioClip;
        crowd_chants = Resources.Load("Sounds/fx/crowd_chants") as AudioClip;
        Iceimpact = Resources.Load("Sounds/fx/Iceimpact") as AudioClip;
        item_special = Resources.Load("Sounds/fx/item_special") as AudioClip;
        match_end = Resources.Load("Sounds/fx/match_end") as AudioClip;
        match_start = Resources.Load("Sounds/fx/match_start") as AudioClip;
        voice_humm = Resources.Load("Sounds/fx/voice_humm") as AudioClip;
        Spell = Resources.Load("Sounds/fx/Spell") as AudioClip;
        time_out = Resources.Load("Sounds/fx/time_out") as AudioClip;
        unlock = Resources.Load("Sounds/fx/unlock") as AudioClip;
        voice_ahh = Resources.Load("Sounds/fx/voice_ahh") as AudioClip;
        voice_attack = Resources.Load("Sounds/fx/voice_attack") as AudioClip;
        voice_crawling = Resources.Load("Sounds/fx/voice_crawling") as AudioClip;
        voice_haa = Resources.Load("Sounds/fx/voice_haa") as AudioClip;
        voice_hurt2 = Resources.Load("Sounds/fx/voice_hurt2") as AudioClip;
        voice_uhm = Resources.Load("Sounds/fx/voice_uhm") as AudioClip;
        voice_yahuu = Resources.Load("Sounds/fx/voice_yahuu") as AudioClip;
        tackle = Resources.Load("Sounds/fx/tackle") as AudioClip;
        SuperKick = Resources.Load("Sounds/fx/SuperKick") as AudioClip;
        explosion1 = Resources.Load("Sounds/fx/explosion1") as AudioClip;
        Box_break = Resources.Load("Sounds/fx/Box_break") as AudioClip;
        electric = Resources.Load("Sounds/fx/electric") as AudioClip;
        no_mana = Resources.Load("Sounds/fx/no_mana") as AudioClip;
        change_player = Resources.Load("Sounds/fx/change_player") as AudioClip;
        Rain = Resources.Load("Sounds/fx/Rain") as AudioClip;
        BubbleButton = Resources.Load("Sounds/fx/BubbleButton") as AudioClip;
        Button = Resources.Load("Sounds/fx/Button") as AudioClip;
        ButtonLight = Resources.Load("Sounds/fx/ButtonLight") as AudioClip;
        Close = Resources.Load("Sounds/fx/Close") as AudioClip;
        remoline = Resources.Load("Sounds/fx/remoline") as AudioClip;
        spin_wheel_start = Resources.Load("Sounds/fx/spin_wheel_start") as AudioClip;
        spin_wheel_ride = Resources.Load("Sounds/fx/spin_wheel_ride") as AudioClip;
		spin_wheel_result = Resources.Load("Sounds/fx/spin_wheel_result") as AudioClip;
        Spell2 = Resources.Load("Sounds/fx/Spell2") as AudioClip;
        skeleton1 = Resources.Load("Sounds/fx/skeleton1") as AudioClip;
        skeleton2 = Resources.Load("Sounds/fx/skeleton2") as AudioClip;
        skeleton3 = Resources.Load("Sounds/fx/skeleton3") as AudioClip;
        raise = Resources.Load("Sounds/fx/raise") as AudioClip;
        ghost = Resources.Load("Sounds/fx/ghost") as AudioClip;
        attack1 = Resources.Load("Sounds/fx/attack1") as AudioClip;
        kick1 = Resources.Load("Sounds/fx/kick1") as AudioClip;
        kick2 = Resources.Load("Sounds/fx/kick2") as AudioClip;
        kick3 = Resources.Load("Sounds/fx/kick3") as AudioClip;
        pass1 = Resources.Load("Sounds/fx/pass1") as AudioClip;
        pass2 = Resources.Load("Sounds/fx/pass2") as AudioClip;

        // Started last, so the half-second silence counts from the end of clip loading.
        StartCoroutine(endIniWait());
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so with Time.timeScale at 0 the wait does not end and
    /// effects stay blocked.
    /// </summary>
    IEnumerator endIniWait()
    {
        yield return new WaitForSeconds(0.5f);
        ini_wait = false;
    }

    /// <summary>
    /// The state moves to OPENED only when the base class accepts the call; otherwise false is
    /// passed up.
    /// </summary>
    public override bool init()
    {
        if (!base.init())
            return false;
        setState = Activity.State.OPENED;
        return true;
    }

    public override bool finish()
    {
        if (!base.finish())
            return false;
        setState = Activity.State.CLOSED;
        return true;
    }

    /// <summary>
    /// The channel is chosen after the delay, not when the sound is requested, so a channel free at
    /// request time may be taken by then. A looping clip holds its channel until it is stopped.
    /// </summary>
    protected IEnumerator PlaySoundCoroutine(AudioClip audioClip, float delay = 0, bool loop = false, float volume = 1)
    {
        yield return new WaitForSeconds(delay);

        //busquem el primer canal que estigui lliure
        for (int i = 0; i < channelNumber; i++)
        {
            // The first idle channel wins; with all ten busy the clip is dropped silently.
            if (!channels[i].isPlaying)
            {
                channels[i].volume = volume;
                channels[i].clip = audioClip;
                channels[i].loop = loop;

                channels[i].Play();

                break;
            }
        }
    }

    /// <summary>
    /// Music started by two calls in quick succession is resolved in the order their delays expire.
    /// </summary>
    protected IEnumerator PlayMusicCoroutine(AudioClip audioClip, float delay = 0, bool loop = false, float volume = 1)
    {
        yield return new WaitForSeconds(delay);

        //close fading coroutines
        if (fading_channel1 || fading_channel2)
        {
            // Only the music fades stop: pending delayed effects and music and the startup
            // warm-up timer go on. The fades started below set the flags again.
            foreach (Coroutine fade in music_fades)
                StopCoroutine(fade);
            music_fades.Clear();
            fading_channel1 = fading_channel2 = false;
        }


        // Example: A plays on channel 1, then B arrives, so B fades in on channel 2 while A fades
        // out and stops. Then C finds channel 1 idle and goes there while B fades out. If C comes
        // mid-crossfade, the fades are stopped, channel 1 is still playing A at part volume, so C
        // replaces B on channel 2 and A fades out from that part volume.
        if (!channelMusic1.isPlaying)
        {

            channelMusic1.clip = audioClip;
            channelMusic1.loop = loop;


            music_fades.Add(StartCoroutine(fadeInSound(channelMusic1, volume)));

            //in we are replacing the list, be need to fade out the old music
            if (channelMusic2.isPlaying)
            {
                // The fade starts from the source's current volume, so a partly faded track does
                // not jump back up.
                music_fades.Add(StartCoroutine(fadeOutSound(channelMusic2, channelMusic2.volume)));
            }
        }
        else
        {

            channelMusic2.clip = audioClip;
            channelMusic2.loop = loop;
            music_fades.Add(StartCoroutine(fadeInSound(channelMusic2, volume)));

            //in we are replacing the list, be need to fade out the old music
            if (channelMusic1.isPlaying)
            {
                music_fades.Add(StartCoroutine(fadeOutSound(channelMusic1, channelMusic1.volume)));
            }
        }

    }

    /// <summary>
    /// Applied to all twelve sources so they share one distance setup.
    /// </summary>
    protected void ConfigureChannel(AudioSource source)
    {
        source.rolloffMode = AudioRolloffMode.Linear;
        source.minDistance = 500;
    }

    /// <summary>
    /// A muted sound is still started at volume 0 and takes a channel; calls made during the
    /// startup wait are discarded, not queued.
    /// </summary>
    public void PlaySound(AudioClip audioClip, float delay = 0, bool loop = false, float volume = 1)
    {

        if (b_sounds_muted)
            volume = 0;

        if (!ini_wait)
            StartCoroutine(PlaySoundCoroutine(audioClip, delay, loop, volume));
    }


    /// <summary>
    /// Matches by clip reference; with stopOnlyFirst the lowest-index match stops, otherwise every
    /// channel playing the clip stops.
    /// </summary>
    public void StopSound(AudioClip audioClip, bool stopOnlyFirst = true)
    {
        //busquem el primer canal que el sigui
        for (int i = 0; i < channelNumber; i++)
        {
            if (channels[i].isPlaying && channels[i].clip == audioClip)
            {
                channels[i].Stop();

                if (stopOnlyFirst)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// When music is muted the target volume is 0, so the fade-in ends at once and the track plays
    /// silently.
    /// </summary>
    public void PlayMusic(AudioClip audioClip, float delay = 0, bool loop = false, float volume = 1)
    {
        if (b_music_muted)
            volume = 0;

        StartCoroutine(PlayMusicCoroutine(audioClip, delay, loop, volume));
    }

    /// <summary>
    /// Only one source is handled: if the clip is on channel 1 the check for channel 2 is skipped,
    /// even when channel 2 plays the same clip.
    /// </summary>
    public void StopMusic(AudioClip audioClip, bool fadeOut = false)
    {
        //ha de ser seguit perque el primer sempre es el que sona
        if (channelMusic1.isPlaying && channelMusic1.clip == audioClip)
        {
            if (fadeOut)
            {
                music_fades.Add(StartCoroutine(fadeOutSound(channelMusic1, channelMusic1.volume)));
            }
            else
                channelMusic1.Stop();


        }
        else if (channelMusic2.isPlaying && channelMusic2.clip == audioClip)
        {
            if (fadeOut)
            {
                music_fades.Add(StartCoroutine(fadeOutSound(channelMusic2, channelMusic2.volume)));
            }
            else
                channelMusic2.Stop();
        }



    }

    /// <summary>
    /// Still true during a fade-out, since a source keeps playing until the fade calls Stop.
    /// </summary>
    public bool IsPlayingMusic(AudioClip audioClip)
    {
        if (channelMusic1.isPlaying && channelMusic1.clip == audioClip)
        {
            return true;
        }
        else if (channelMusic2.isPlaying && channelMusic2.clip == audioClip)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Also true for sounds started while muted, as they play at volume 0.
    /// </summary>
    public bool IsPlayingSound(AudioClip audioClip)
    {
        //busquem el primer canal que el sigui
        for (int i = 0; i < channelNumber; i++)
        {
            if (channels[i].isPlaying && channels[i].clip == audioClip)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The loop does not break, so the highest-index channel playing the clip is faded, unlike
    /// StopSound, which picks the lowest. Nothing happens when no channel matches.
    /// </summary>
    public void StartSoundFadeOut(AudioClip clip)
    {
        AudioSource channel = null;
        for (int i = 0; i < channelNumber; i++)
        {
            if (channels[i].isPlaying && channels[i].clip == clip)
            {
                channel = channels[i];
            }
        }

        if (channel != null)
            StartCoroutine(fadeOutSound(channel, channel.volume));
    }


    /// <summary>
    /// Volume falls by 1.5 per second of frame time; from 0.6 it reaches 0 in 0.4 seconds, and the
    /// source is then stopped.
    /// </summary>
    public IEnumerator fadeOutSound(AudioSource channel, float startVolume = 1)
    {
        if (channel == channelMusic1)
            fading_channel1 = true;
        else if (channel == channelMusic2)
            fading_channel2 = true;

        channel.volume = startVolume;
        // The clamp makes the loop exit on the next check instead of going below zero.
        while (channel.volume > 0)
        {
            channel.volume -= Time.deltaTime * 1.5f;

            if (channel.volume <= 0)
            {
                channel.volume = 0;
            }
            yield return new WaitForEndOfFrame();
        }

        channel.Stop();

        if (channel == channelMusic1)
            fading_channel1 = false;
        else if (channel == channelMusic2)
            fading_channel2 = false;
    }

    /// <summary>
    /// Volume rises by 1 per second of frame time, so an end volume of 0.5 takes about half a
    /// second; an end volume of 0 ends at once.
    /// </summary>
    private IEnumerator fadeInSound(AudioSource channel, float endVolume = 1)
    {
        if (channel == channelMusic1)
            fading_channel1 = true;
        else if (channel == channelMusic2)
            fading_channel2 = true;

        channel.volume = 0;
        // Play restarts the source from the beginning of its clip, even if it was already playing.
        channel.Play();
        while (channel.volume < endVolume)
        {
            channel.volume += Time.deltaTime * 1;

            if (channel.volume >= endVolume)
            {
                channel.volume = endVolume;
            }
            yield return new WaitForEndOfFrame();
        }

        if (channel == channelMusic1)
            fading_channel1 = false;
        else if (channel == channelMusic2)
            fading_channel2 = false;
    }

    /// <summary>
    /// Acts on the global listener and ignores the music and sound flags; unmuting always restores
    /// full volume 1.
    /// </summary>
    public void Mute(bool mute)
    {
        if (mute)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }
    }

    /// <summary>
    /// Unmuting sets both sources to 0.5, the idle one too, whatever volume was asked for in
    /// PlayMusic; a running fade-in keeps changing the volume afterwards.
    /// </summary>
    public void MuteMusic(bool mute)
    {
        if (mute)
        {
            channelMusic1.volume = 0;
            channelMusic2.volume = 0;

        }
        else
        {
            channelMusic1.volume = 0.5f;
            channelMusic2.volume = 0.5f;
        }
        b_music_muted = mute;
    }


    /// <summary>
    /// Unmuting does not restart sounds that were stopped here; only later PlaySound calls are
    /// heard again.
    /// </summary>
    public void MuteSounds(bool mute)
    {
        if (mute)
        {
            StopAllSounds();
        }
        b_sounds_muted = mute;
    }

    /// <summary>
    /// Coroutines still waiting on a delay are not cancelled, so their sounds start after this
    /// call.
    /// </summary>
    public void StopAllSounds()
    {
        for (int i = 0; i < channelNumber; i++)
        {
            channels[i].Stop();
        }
    }

    /// <summary>
    /// Running fade coroutines are not stopped and keep changing the volume of the stopped sources
    /// until they end.
    /// </summary>
    public void StopAllMusic()
    {
        channelMusic1.Stop();
        channelMusic2.Stop();
    }

    /// <summary>
    /// Needed every frame because a fade-in started before muting would otherwise keep raising the
    /// music volume.
    /// </summary>
    void Update()
    {
        if (b_music_muted)
        {
            channelMusic1.volume = 0;
            channelMusic2.volume = 0;

        }
    }

}
