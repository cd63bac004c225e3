// Rice stages 03 (stacking), 04 (running) and 05 (pulling), played through the host.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GohanPhysicsTests
{
    static Play Start(string stage)
    {
        var play = new Play();
        play.Do("load " + stage, "wait 0.5", "click GameStart", "wait 3.1");
        return play;
    }

    // ---- GohanStage03: stacking

    [Fact]
    public void Stage03StacksPiecesCameraClimbsAndTimeUpScoresThem()
    {
        using var play = Start("GohanStage03");
        for (int i = 0; i < 8; i++) play.Do("press 540 1600", "wait 0.1", "release", "wait 2.5");
        Assert.True(Camera.main.transform.position.y > 1, play.Output);
        string output = play.Do("wait 50");
        Assert.Contains("[scene] ResultScene", output);
        Assert.Equal(8, MainController.resultScore);
    }
}
