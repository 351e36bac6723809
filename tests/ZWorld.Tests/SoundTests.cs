/*
 * Tests SoundManager: music plays on back_audio with a fade-in, effects play on sound_audio or
 * through a one-shot point sound recorded in AudioSource.PlayedAtPoint, and the clips come from
 * bundles loaded through ResourceManager. PlayerPrefs switches turn music and sound off, and
 * MyToggle plays its own click sound.
 */
using LuaFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace ZWorld.Tests
{
    /// <summary>Background music, effect and skill sounds, and the toggle's click sound.</summary>
    public class SoundTests
    {
        static SoundManager Sound { get { return World.Mgr<SoundManager>(); } }

        /// <summary>
        /// Effect sounds need the music_common bundle loaded first; this waits for the load
        /// callback.
        /// </summary>
        static void LoadCommonSounds()
        {
            bool done = false;
            World.Mgr<ResourceManager>().LoadPrefab("music_common", string.Empty, objs => done = true);
            Assert.True(StandIn.RunUntil(() => done));
        }

        [Fact]
        public void MusicFadesInThenCrossFadesToTheNextTrack()
        {
            World.Boot();
            Sound.PlayBackSound("bgm_main");
            Assert.True(StandIn.RunUntil(() => Sound.back_audio.isPlaying));
            Assert.Equal("bgm_main", Sound.back_audio.clip.name);
            // The fade-in takes about two seconds, after which the volume is full.
            World.Wait(2.1f);
            Assert.Equal(1f, Sound.back_audio.volume, 3);

            Sound.PlayBackSound("bgm_battle");
            Assert.True(StandIn.RunUntil(() => Sound.back_audio.clip.name == "bgm_battle"));
            // The next track starts from zero volume and fades in again.
            Assert.Equal(0f, Sound.back_audio.volume, 2);
            World.Wait(2.1f);
            Assert.Equal(1f, Sound.back_audio.volume, 3);
            // After the switch, the previous track's bundle is left with a survival time of 15.
            Assert.Equal(15f, World.Mgr<ResourceManager>().GetLoadedAssetBundle("music/music_bgm_main.unity3d").survivalTime);
        }

        [Fact]
        public void SwitchedOffMusicAndSoundPlayNothing()
        {
            World.Boot();
            LoadCommonSounds();
            // A value of -1 switches music and sound off, so neither audio source gets a clip.
            PlayerPrefs.SetInt("Music", -1);
            PlayerPrefs.SetInt("Sound", -1);
            Sound.PlayBackSound("bgm_main");
            Sound.PlayEffectSound("common/u_000_001-1", "common", 1);
            StandIn.RunFrames(5);
            Assert.Null(Sound.back_audio.clip);
            Assert.Null(Sound.sound_audio.clip);
        }

        [Fact]
        public void EffectSoundsSkillGuardAndToggleClick()
        {
            World.Boot();
            LoadCommonSounds();
            AudioSource.PlayedAtPoint.Clear();
            // The last argument 0 plays the effect as a point sound, while 1 plays it on
            // sound_audio.
            Sound.PlayEffectSound("common/u_000_001-1", "common", 0);
            Assert.Equal("u_000_001-1", Assert.Single(AudioSource.PlayedAtPoint).name);
            Sound.PlayEffectSound("common/u_000_001-1", "common", 1);
            Assert.True(Sound.sound_audio.isPlaying);

            bool done = false;
            World.Mgr<ResourceManager>().LoadPrefab("music_skill", string.Empty, objs => done = true);
            Assert.True(StandIn.RunUntil(() => done));
            Sound.PlaySkillEffectSound("attack1");
            Assert.Equal("attack1", Sound.sound_audio.clip.name);
            Sound.sound_audio.volume = 0.5f;
            // Playing the same skill clip again leaves the volume that was set in between.
            Sound.PlaySkillEffectSound("attack1");
            Assert.Equal(0.5f, Sound.sound_audio.volume);

            var toggle = new GameObject("toggle").AddComponent<MyToggle>();
            // A click turns the toggle on and plays one more point sound, which makes two in
            // total.
            toggle.OnPointerClick(new PointerEventData());
            Assert.True(toggle.isOn);
            Assert.Equal(2, AudioSource.PlayedAtPoint.Count);
        }
    }
}
