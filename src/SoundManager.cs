/*
 * Holds the folder prefix for each kind of asset, and plays audio through a fixed pool of
 * AudioSources on one persistent object: two for music and five for effects. PlayMusic either cuts
 * over at once, or swaps the two music sources and lets DoUpdate cross-fade them, using
 * mMusicFading and mMusicVolume. PlaySound reuses an idle effect source. PauseSound and
 * StopPauseSound record what was playing and later play it again. Clips come from
 * ResourceManager.GetResource under the audio/ prefix.
 */
using UnityEngine;
using System.Collections.Generic;

public class SourceType
{
    /// <summary>
    /// Each prefix ends in "/" so an asset name can be appended directly; UI + "mainui" gives
    /// "prefab/ui/mainui".
    /// </summary>
    public const string Sound   =   "audio/";
    public const string Config  =   "config/";
    public const string Texture = "texture/";
    public const string Material = "material/";
    public const string Logic   =   "prefab/logic/";
    public const string Effect  =   "prefab/effect/";
    public const string Model   =   "prefab/model/";
    public const string UI      =   "prefab/ui/";
}

public class SoundManager : SingletonBehaviour<SoundManager>
{
    public GameObject mSound;

    public List<AudioSource> mMusics = new List<AudioSource>();
    public List<AudioSource> mSounds = new List<AudioSource>();
    protected List<AudioSource> mPauses = new List<AudioSource>();

    // 音乐淡入淡出
    private bool mMusicFading;
    private float mMusicVolume;

    protected override void DoInit()
    {
        // It is loaded as a package resource, so it always comes from Resources. GetResource
        // returns a clone, which is kept across scene loads.
        mSound = SingletonBehaviour<ResourceManager>.Instance.GetResource<GameObject>(ResourceFrom.global, SourceType.Model, "sound", true);
        Object.DontDestroyOnLoad(mSound);

        // mMusics[0] is the current track and mMusics[1] is the one fading out, and PlayMusic
        // swaps them.
        mMusics.Add(mSound.AddComponent<AudioSource>());
        mMusics.Add(mSound.AddComponent<AudioSource>());

        // Five effect sources cap how many effects can sound at the same time.
        mSounds.Add(mSound.AddComponent<AudioSource>());
        mSounds.Add(mSound.AddComponent<AudioSource>());
        mSounds.Add(mSound.AddComponent<AudioSource>());
        mSounds.Add(mSound.AddComponent<AudioSource>());
        mSounds.Add(mSound.AddComponent<AudioSource>());
    }

    public void PlayMusic(ResourceFrom source, string name, bool loop = true, float volume = 1.0f, bool fade = true, bool package_resource = false)
    {
        AudioClip sound = SingletonBehaviour<ResourceManager>.Instance.GetResource<AudioClip>(source, SourceType.Sound, name, package_resource);
        if (sound == null)
        {
            Debug.LogError("music:" + name + " is null");
            return;
        }

        if(fade == false)
        {
            // A direct cut stops both sources and clears the fade flag, so DoUpdate leaves the
            // volumes alone.
            mMusics[0].Stop();
            mMusics[1].Stop();

            mMusics[0].clip = sound;
            mMusics[0].loop = loop;
            mMusics[0].volume = volume;
            mMusics[0].Play();

			mMusicFading = false;
        }
        else
        {
            // The swap moves the playing track to index 1 so it can fade out, while the new clip
            // starts silent at index 0.
            AudioSource tmp = mMusics[0];
            mMusics[0] = mMusics[1];
            mMusics[1] = tmp;

            mMusics[0].clip = sound;
            mMusics[0].loop = loop;
            mMusics[0].volume = 0.0f;
            mMusics[0].Play();

            mMusicFading = true;

            // This is the target volume that DoUpdate raises mMusics[0] to.
            mMusicVolume = volume;
        }
    }

    public void PlaySound(ResourceFrom source, string name, bool loop = false, float volume = 1.0f, float delay = 0.0f, bool package_resource = false, float pitch = 1f)
    {
        AudioClip sound = SingletonBehaviour<ResourceManager>.Instance.GetResource<AudioClip>(source, SourceType.Sound, name, package_resource);
        if (sound == null)
        {
            Debug.LogError("Sound:" + name + " is null");
            return;
        }

        // The first idle source is reused. If all five are busy, the clip on index 0 is cut off
        // and that source is reused.
        AudioSource audio = mSounds.Find((x) => { return !x.isPlaying; });
        if(audio == null)
        {
            audio = mSounds[0];
        }

        audio.clip = sound;
        audio.loop = loop;
        audio.volume = volume;
        audio.pitch = pitch;

        if (delay == 0)
        {
            audio.Play();
        }
        else
        {
            audio.PlayDelayed(delay);
        }
    }

    public void StopMusic(string name)
    {
        // Only a source that is playing a clip with this name is stopped. The current track is
        // checked first, and at most one source is stopped.
        if(mMusics[0] != null && mMusics[0].isPlaying &&
            mMusics[0].clip != null && mMusics[0].clip.name.Equals(name))
        {
            mMusics[0].Stop();
            return;
        }

        if(mMusics[1] != null && mMusics[1].isPlaying &&
            mMusics[1].clip != null && mMusics[1].clip.name.Equals(name))
        {
            mMusics[1].Stop();
            return;
        }
    }

    public void StopSound(string name)
    {
        for(int i = 0; i < mSounds.Count; i++)
        {
            // Stops only the first playing source with that clip; other sources playing the same
            // clip keep going.
            if(mSounds[i].isPlaying)
            {
                if (mSounds[i].clip != null && mSounds[i].clip.name.Equals(name))
                {
                    mSounds[i].Stop();
                    return;
                }
            }
        }
    }

    public void PauseSound()
    {
        // Only sources playing right now are recorded. Calling again before StopPauseSound
        // replaces the record, and sources that are already paused aren't playing, so they drop
        // out of it.
        mPauses.Clear();
        for (int i = 0; i < mMusics.Count; i++)
        {
            if (mMusics[i].isPlaying)
            {
                mPauses.Add(mMusics[i]);
                mMusics[i].Pause();
            }
        }

        for (int i = 0; i < mSounds.Count; i++)
        {
            if (mSounds[i].isPlaying)
            {
                mPauses.Add(mSounds[i]);
                mSounds[i].Pause();
            }
        }
    }

    public void StopPauseSound()
    {
        for (int i = 0; i < mPauses.Count; i++)
        {
            mPauses[i].Play();
        }
        mPauses.Clear();
    }

    protected override void DoUpdate(float delta)
    { // 淡入淡出相反
        if (!mMusicFading)
        {
            return;
        }

		// Each call moves both volumes by delta. With a target of 0.8 and delta 0.02, the new
		// track is at full volume after 40 calls, an outgoing track at 1.0 needs 50, and the fade
		// ends only when both are done.
		mMusics[0].volume = Mathf.Clamp(mMusics[0].volume + delta, 0.0f, mMusicVolume);
		mMusics[1].volume = Mathf.Clamp01(mMusics[1].volume - delta); 
		if(mMusics[0].volume >= mMusicVolume && mMusics[1].volume <= 0.0f)
		{
			mMusics[1].Stop();
			mMusicFading = false;
		}
    }
}
