/*
 * Preloads a fixed set of sound effects when the component starts and plays them by name, either
 * through a native Android sound pool or through NoLatencyAudioTrack objects, with useNative
 * choosing the path for loading, playing and quitting alike. Each loaded clip is kept in a
 * dictionary keyed by its name, so Play only works for names loaded in Start, and unknown names
 * are silently ignored. On quit the native pool is released.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Plugins.Android.ShikiShiki;

public class AndroidMusicManager : Singleton<AndroidMusicManager> {

    /// <summary>
    /// Must not change after Start, because clips are stored only in the dictionary that matched
    /// this flag at load time.
    /// </summary>
    private bool useNative = true;
    public class PoolInfo {
        public int fileId = 0;
        /// <summary>
        /// Overwritten by every Play, so it holds only the most recently started stream of this
        /// clip.
        /// </summary>
        public int soundId = 0;
        private float volume = 1f;

        public void Play()
        {
            soundId = AndroidNativeAudio.play(fileId, volume, volume, 1, 0, 1);
        }

        public void SetVolume(float f)
        {
            // Volume is stored before Play, so each call's volume applies to the sound
            // about to start.
            volume = f;
        }
    }

    Dictionary<string, PoolInfo> dictNetive = new Dictionary<string, PoolInfo>();
    Dictionary<string, NoLatencyAudioTrack> dictNoLatency = new Dictionary<string, NoLatencyAudioTrack>();

	// Use this for initialization
	void Start () {
        if (useNative) {
            // The pool is made before any LoadAudio call below, which loads into it.
            AndroidNativeAudio.makePool(16);
        }

        LoadAudio( "Battle_SE_Drum", ".mp3" );
        LoadAudio( "Battle_SE_Hit", ".mp3" );
        LoadAudio( "Battle_SE_Miss", ".ogg" );

        LoadAudio( "SandHammer1", ".mp3" );

        LoadAudio( "Chan1", ".mp3" );
	}
	
    void LoadAudio(string audioName,string format) {
        if (useNative) {
            if (!dictNetive.ContainsKey(audioName)) {

                PoolInfo info = new PoolInfo();
                // The path is the folder prefix plus name plus extension, for example "Android
                // Native Audio/Battle_SE_Miss.ogg".
                info.fileId = AndroidNativeAudio.load("Android Native Audio/" + audioName + format, false, null);
                dictNetive.Add(audioName, info);
            }
        }else {
            if (!dictNoLatency.ContainsKey(audioName)) {
                NoLatencyAudioTrack sound = new NoLatencyAudioTrack();
                sound.Load(ZenveRix.SoundManager.instance.GetSound(audioName), (success) =>
                {
                    if (!success)
                    {
                        Debug.LogError("Load Failed");
                    }
                });
                // The track is stored whatever the load callback reports, so a failed load still
                // occupies the name.
                dictNoLatency.Add(audioName, sound);
            }          
        }
    }

    public void Play(string audioName,float volume ) {
        if (useNative) {
            if (dictNetive.ContainsKey(audioName)) {
                dictNetive[audioName].SetVolume(volume);
                dictNetive[audioName].Play();
            }
        }else {
            if (dictNoLatency.ContainsKey(audioName)) {
                dictNoLatency[audioName].SetVolume(volume);
                dictNoLatency[audioName].Play();
            }
        }
   }

    void OnApplicationQuit() {

        if (useNative) {
            foreach (var item in dictNetive) {
                AndroidNativeAudio.unload(item.Value.soundId);
            }
            AndroidNativeAudio.releasePool();
        }
    }

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
