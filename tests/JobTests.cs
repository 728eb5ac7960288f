// One short test a job of shared/jobs.md, played through the example's own scenes and commands.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    static void Play(params string[] commands)
    {
        foreach (string command in commands)
            Game.Command(command);
    }

    static int Count(string name)
    {
        return Engine.objects.Count(obj => obj.activeSelf && obj.name == name);
    }

    [Fact]
    public void J1_NewGameSetsEverythingBackAndReachesTheMap()
    {
        Game.Start();
        Movement.speed = 1;
        Movement.health = 3;
        Movement.regen = 5;
        Upgrading.upg[2, 1] = 4;
        AttackController.DaggerDamage = 9;
        Movement.xpcount = 7;
        Play("click Menu StartGame");
        Assert.Equal("Loading", Engine.scene);
        Assert.Equal((9f, 100f, 100f, 1f, 0, 3f, 0f), (Movement.speed, Movement.health, Movement.maxhealth, Movement.regen, Upgrading.upg[2, 1], AttackController.DaggerDamage, Movement.xpcount));
        Play("wait 3");
        Assert.Equal("Battle1", Engine.scene);
        Assert.NotNull(GameObject.Find("Player"));
        Assert.Equal(71 + 1, Count("Barrel(Clone)") + Count("RareBarrel(Clone)")); // the map's and the first of Regenerate
    }
}
