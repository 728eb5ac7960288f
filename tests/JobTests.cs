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

        // The PowerShot unlocked, then a second new game: no shot fires, no cell of the first map stays marked.
        Movement.xpcount = 5;
        Play("wait 0.1");
        Movement.UpgradeCategory1 = 4;
        Movement.UpgradeType1 = 1;
        Play("wait 0.1", "click Upgrade1 Ugrade", "click Pause CloseGame", "wait 0.1");
        Assert.Equal(1, AttackController.ShotLevel);
        Assert.Equal("Start New Game", GameObject.Find("Menu").GetComponent<TMPro.TMP_Text>().text);
        Play("click Menu ShowUpdateInfo");
        Assert.NotNull(GameObject.Find("UpdateInfo"));
        Play("click Menu ShowUpdateInfo", "click Menu StartGame");
        Assert.Null(GameObject.Find("UpdateInfo"));
        Assert.DoesNotContain(1, NdMapGenerator.Decorations.Cast<int>());
        Play("wait 5");
        Assert.Equal(0, Engine.objects.Count(obj => obj.name == "Shot(Clone)"));

        Game.Start();
        Play("click Menu ExitGame");
        Assert.True(Game.quit);
    }
}
