/*
 * Starts the host and checks that it reaches OpeningScene with the sound, ad, main and opening
 * objects present. A second SoundManager tagged Sound is then added, and within 0.1 s only the
 * first one remains.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HostTests
{
    [Fact]
    public void StartReachesOpeningWithKeptObjects()
    {
        using var play = new Play();
        Assert.Contains("[scene] OpeningScene", play.Output);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundManager>());
        Assert.NotNull(GameObject.FindGameObjectWithTag("AdMob").GetComponent<AdMobManager>());
        Assert.NotNull(Object.FindObjectOfType<MainController>());
        Assert.NotNull(Object.FindObjectOfType<OpeningManager>());

        var kept = Object.FindObjectOfType<SoundManager>();
        Scenes.Behaviour<SoundManager>("SoundManager", typeof(AudioSource)).tag = "Sound";   // a scene's own copy
        play.Do("wait 0.1");
        Assert.Equal(new[] { kept }, Object.FindObjectsOfType<SoundManager>());
    }
}
