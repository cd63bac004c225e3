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
    }
}
