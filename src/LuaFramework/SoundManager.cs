/*
 * Plays one looping background track and short effect clips, caching each AudioClip by name once
 * it is read from an asset bundle. Start adds two AudioSources to this object: back_audio for
 * music, and sound_audio for effects that must replace one another. A background change fades the
 * current track out, swaps in the new clip and fades it in with DOTween, and the replaced track's
 * bundle is handed back to ResManager. The PlayerPrefs keys "Music" and "Sound" switch each kind
 * on or off, and a negative stored value turns it off.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LuaFramework {
    public class SoundManager : Manager {

        public AudioSource back_audio;//背景音乐播放
        public AudioSource sound_audio;//单个音效

        /// <summary>
        /// Clip cache keyed by audio name. Effect clips stay for the manager's lifetime, while a
        /// background clip is removed when another track replaces it.
        /// </summary>
        Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

        private string curBgAudioName;
        private Tweener StopTweener;
        private Tweener PlayTweener;
        private float stopTime;

        void Start() {
            back_audio = gameObject.AddComponent<AudioSource>();
            back_audio.playOnAwake = false;
            sound_audio = gameObject.AddComponent<AudioSource>();
            // playOnAwake is off, so neither source makes a sound until a clip is assigned and
            // Play is called.
            sound_audio.playOnAwake = false;
        }

        void Add(string key, AudioClip value) {
            // The first clip stored under a key wins, and later adds for that key are ignored.
            if (!sounds.ContainsKey(key)) {
                sounds.Add(key, value);
            }
        }

        AudioClip Get(string key) {
            if (sounds.ContainsKey(key)) return sounds[key];
            return null;
        }

        /// <summary>
        /// Needs the bundle "music/music_&lt;abName&gt;.unity3d" to be loaded already, or nothing
        /// is cached. For example, audioName "ui/click" with abName "ui" loads
        /// "Assets/AssetLibary/Music/music_ui/click.mp3".
        /// </summary>
        public void LoadAudioClip(string audioName, string abName) {
            AssetBundleInfo bundle = ResManager.GetLoadedAssetBundle("music/music_" + abName + ".unity3d");
            if (bundle == null) return;
            string clipName = audioName.Replace(abName + "/", string.Empty);
            string path = "Assets/AssetLibary/Music/music_" + abName + "/" + clipName + ".mp3";
            AudioClip audio = (AudioClip)bundle.m_AssetBundle.LoadAsset(path, typeof(AudioClip));
            Add(audioName, audio);
        }


        /// <summary>
        /// First asks ResManager to load the bundle named after the track, then reads the clip from
        /// the folder and file of that same name. loadBack runs only if the bundle is found
        /// afterwards, so a missing bundle quietly drops the play request.
        /// </summary>
        void LoadBackgroundClip(string audioName, System.Action loadBack) {
            ResManager.LoadPrefab("music_" + audioName, string.Empty, delegate (UnityEngine.Object[] objs) {
                AssetBundleInfo bundle = ResManager.GetLoadedAssetBundle("music/music_" + audioName + ".unity3d");
                if (bundle == null) return;
                string path = "Assets/AssetLibary/Music/music_" + audioName + "/" + audioName + ".mp3";
                AudioClip audio = (AudioClip)bundle.m_AssetBundle.LoadAsset(path, typeof(AudioClip));
                Add(audioName, audio);
                loadBack();
            });
        }

        public bool CanPlayBackSound() {
            // GetInt returns 0 for an absent key, so music is on by default. Only a negative
            // stored value turns it off, and CanPlayEffectSound works the same way with "Sound".
            return PlayerPrefs.GetInt("Music")<0? false : true;
        }

        public bool CanPlayEffectSound() {
            return PlayerPrefs.GetInt("Sound") < 0 ? false : true;
        }

        public void PlayBackSound(string audioName) {
            if (!CanPlayBackSound()) {
                return;
            }
            // Runs once the old track is silent. If the new clip exists, it drops the old track's
            // clip from the cache, gives its bundle a survival time of 15 and asks ResManager to
            // unload it. It then starts the new clip looping from 0 at volume 0 and fades linearly
            // to 1 over 2 seconds.
            System.Action PlayClip = () => {
                AudioClip clip = Get(audioName);
                if (clip != null) {
                    if (!string.IsNullOrEmpty(curBgAudioName)) {
                        if (sounds.ContainsKey(curBgAudioName)) {
                            sounds.Remove(curBgAudioName);
                        }
                        string abName = "music_" + curBgAudioName + ".unity3d";
                        ResManager.SetAbSurvivalTime(abName, 15);
                        ResManager.UnloadAssetBundle(abName, false);
                    }
                    curBgAudioName = audioName;
                    back_audio.clip = clip;
                    back_audio.loop = true;
                    back_audio.volume = 0;
                    back_audio.time = 0;
                    back_audio.Play();
                    PlayTweener = back_audio.DOFade(1, 2.0f);
                    PlayTweener.SetEase(Ease.Linear);
                }
            };
            // If music is playing, any running fade-in or fade-out is killed first so two tweens
            // never drive the volume at once. The fade-out takes 1 second when the volume is below
            // 1 (say, part-way through a fade-in) and 2 seconds at full volume, and PlayClip runs
            // when it completes. When nothing is playing, the switch happens at once.
            System.Action BackCall = () => {
                if (back_audio.isPlaying) {
                    if (PlayTweener != null && PlayTweener.IsActive() == true) {
                        PlayTweener.Kill(false);
                        PlayTweener = null;
                    }
                    if (StopTweener != null && StopTweener.IsActive() == true) {
                        StopTweener.Kill(false);
                        StopTweener = null;
                    }
                    StopTweener = back_audio.DOFade(0, back_audio.volume < 1.0f ? 1f : 2.0f);
                    StopTweener.SetEase(Ease.Linear);
                    StopTweener.onComplete = () => {
                        PlayClip();
                        StopTweener.Kill(false);
                        StopTweener = null;
                    };
                } else {
                    PlayClip();
                }
            };

            // A track not yet cached is loaded first and switched to in the load callback. A
            // cached one switches immediately.
            if (!sounds.ContainsKey(audioName)) {
                LoadBackgroundClip(audioName, BackCall);
            } else {
                BackCall();
            }
        }

        public void StopBackSound() {
            if (back_audio.isPlaying) {
                if (PlayTweener != null && PlayTweener.IsActive() == true) {
                    PlayTweener.Kill(false);
                    PlayTweener = null;
                }
                if (StopTweener != null && StopTweener.IsActive() == true) {
                    StopTweener.Kill(false);
                    StopTweener = null;
                }
                // Only the volume is faded, to 0: the source keeps playing silently with its clip
                // still set, so a later PlayBackSound still sees isPlaying and fades out from the
                // current volume. The fade lasts 0.5 s below full volume and 1 s at full.
                StopTweener = back_audio.DOFade(0, back_audio.volume < 1.0f ? 0.5f : 1f);
                StopTweener.SetEase(Ease.Linear);
            }
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        /// <param name="audioName">音效名字</param>
        /// <param name="type">0： 无管道播放，此方式支持同时多音效  1： 管道sound_audio,只能播放一个音效，第二个音效会替换第一个音效</param>
        public void PlayEffectSound(string audioName, string abName, int type = 0) {

            if (!CanPlayEffectSound()) {
                return;
            }
            // On a cache miss the clip is loaded synchronously from its already loaded bundle. If
            // that bundle is absent nothing is cached and no sound plays.
            if (!sounds.ContainsKey(audioName)) LoadAudioClip(audioName, abName);

            AudioClip clip = Get(audioName);
            if (clip != null) {
                if (type == 1) {
                    sound_audio.clip = clip;
                    sound_audio.loop = false;
                    sound_audio.volume = 1;
                    sound_audio.time = 0;
                    sound_audio.Play();
                } else {
                    // Plays through a temporary source at the world origin, so several effects can
                    // overlap and none of them touches sound_audio.
                    AudioSource.PlayClipAtPoint(clip, Vector3.zero);
                }
             }
        }

        /// <summary>
        /// 播放技能音效
        /// </summary>
        /// <param name="audioName"></param>
        public void PlaySkillEffectSound(string audioName) {
            if (!CanPlayEffectSound()) {
                return;
            }

            // A skill sound is not restarted while a clip whose own asset name equals audioName is
            // still playing on sound_audio. Any other clip playing there is cut off and replaced.
            if (sound_audio.isPlaying && sound_audio.clip != null && sound_audio.clip.name == audioName) {
                return;
            }
            // Skill clips always come from the "skill" bundle, so that bundle must already be
            // loaded.
            if (!sounds.ContainsKey(audioName)) LoadAudioClip(audioName, "skill");

            AudioClip clip = Get(audioName);
            if (clip != null) {
                sound_audio.clip = clip;
                sound_audio.loop = false;
                sound_audio.volume = 1;
                sound_audio.time = 0;
                sound_audio.Play();
            }

        }


        private void OnGUI() {
        }

    }
}
