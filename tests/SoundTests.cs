/*
 * Checks the AudioManager singleton and the music and effects settings. It covers one source per
 * sound, playback by name, the rejection of a second manager, and how the settings silence both
 * the manager and the enemies' own audio sources.
 */
using System;
using UnityEngine;
using Xunit;

public class SoundTests : Level
{
    [Fact]
    public void AudioManager_GivesEachSoundASourceAndPlaysByName()
    {
        Run(Dt);
        AudioSource[] sources = AudioManager.instance.GetComponentsInChildren<AudioSource>();
        // One child AudioSource per configured sound, 26 in all. BackMusic starts by itself, while
        // Coin waits for PlaySound.
        Assert.Equal(26, sources.Length);
        Assert.True(Played("BackMusic"));
        Assert.False(Played("Coin"));
        AudioManager.instance.PlaySound("Coin");
        Assert.True(Played("Coin"));
        AudioManager first = AudioManager.instance;
        // A second manager with an empty sounds array must print Error: on its first step and
        // leave instance pointing at the first manager.
        Set(Make("AudioManager2").AddComponent<AudioManager>(), "sounds", new Sound[0]);
        Assert.Contains("Error: ", Output(() => Run(Dt)));
        Assert.Same(first, AudioManager.instance);
    }

    [Fact]
    public void AudioManager_MusicAndEffectsSettingsSilenceIt()
    {
        // A setting of 1 mutes both music and effects, but PlayMusicBack still starts BackMusic
        // when it is called directly.
        PlayerPrefs.SetInt("music", 1);
        PlayerPrefs.SetInt("effects", 1);
        Run(Dt);
        AudioManager.instance.PlaySound("Coin");
        Assert.False(Played("BackMusic"));
        Assert.False(Played("Coin"));
        AudioManager.instance.PlayMusicBack("BackMusic");
        Assert.True(Played("BackMusic"));
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void EffectsSetting_TurnsTheEnemiesOwnSourcesOnOrOff(int effects, bool on)
    {
        PlayerPrefs.SetInt("effects", effects);
        MonoBehaviour[] all = { Actor<Boss1>(0), Actor<Drone>(0), Actor<FireGuy>(0), Actor<Heli>(0), Actor<MaquinaVoadora>(0),
            Actor<Saltitao>(0), Actor<Trex>(0), Actor<barrilDes>(0), Actor<putaMina>(0), Actor<ExplosionAux>(0) };
        foreach (MonoBehaviour m in all)
        {
            // Each source starts in the opposite state to the expected one, so the assertion
            // proves that the component changed it; heliSound is pointed at the same source.
            m.GetComponent<AudioSource>().enabled = !on;
            Set(m, "heliSound", m.GetComponent<AudioSource>());
        }
        Make("VidaX", 0, 1, all[0].gameObject);
        Run(Dt);
        Assert.All(all, m => Assert.Equal(on, m.GetComponent<AudioSource>().enabled));
    }
}
