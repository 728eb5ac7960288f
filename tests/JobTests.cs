// One short test a job of shared/jobs.md, played through the example's own scenes and commands.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Holds the helpers that RuleTests imports with using static, plus the scene-driven tests. The
/// assembly attribute turns off parallel runs because every test reads and writes the same static
/// Game, Engine, Movement, Upgrading and AttackController members.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Commands run in the order given. Each one sees the state the one before it left, so a click
    /// followed by a wait is not the same as a wait followed by the click.
    /// </summary>
    internal static void Play(params string[] commands)
    {
        foreach (string command in commands)
            Game.Command(command);
    }

    // What the commands print.
    internal static string Screen(params string[] commands)
    {
        // Console output is redirected into a StringWriter only while Play runs. The earlier
        // writer is then put back, so output from later commands goes to the usual console again.
        var screen = new System.IO.StringWriter();
        var console = Console.Out;
        Console.SetOut(screen);
        Play(commands);
        Console.SetOut(console);
        return screen.ToString();
    }

    /// <summary>
    /// Starts from Game.Start and clicks StartGame. The 3 seconds of waiting are enough to get past
    /// the Loading scene into Battle1, as the loading test below shows.
    /// </summary>
    internal static void NewGame()
    {
        Game.Start();
        Play("click Menu StartGame", "wait 3");
    }

    // Copies made from a prefab of this kind (the prefab's name without its number).
    internal static int Count(string kind)
    {
        // Only names ending in "(Clone)" count, so scene originals are left out. The kind is the
        // run of letters before the first non-letter, so "RareBarrel2(Clone)" counts as
        // "RareBarrel" and never as "Barrel". Inactive clones are counted as well.
        return Engine.objects.Count(obj => obj.name.EndsWith("(Clone)") && new string(obj.name.TakeWhile(char.IsLetter).ToArray()) == kind);
    }

    internal static string Text(string name)
    {
        // GameObject.Find returns null when no active object has the name, and the chained
        // GetComponent call then throws.
        return GameObject.Find(name).GetComponent<TMP_Text>().text;
    }

    /// <summary>
    /// Looked up again on each read, so it always gives the player's current position.
    /// </summary>
    static Vector3 Player => GameObject.Find("Player").transform.position;

    // A copy of one of the map's prefabs (barrel, barrel2, apple) near the player, as the map generator makes them.
    static GameObject Put(Func<NdMapGenerator, GameObject> prefab, float dx, float dy)
    {
        // The prefab is read from the Map object's NdMapGenerator. The copy goes at the player's
        // position shifted by dx and dy, with z kept at 0.
        return Object.Instantiate(prefab(GameObject.Find("Map").GetComponent<NdMapGenerator>()), Player + new Vector3(dx, dy, 0), Quaternion.identity);
    }

    // A level up whose first card offers this upgrade, taken.
    internal static void Upgrade(int category, int type)
    {
        // Sets xpcount to the number after the slash in the HUD, so "Xp: 2/5" gives 5. Reaching
        // that threshold makes the next frame level up and roll the three cards. Card 1 is
        // overwritten only after that roll and before the click, so the chosen upgrade is the one
        // applied.
        Movement.xpcount = int.Parse(Text("XpText").Split('/')[1]);
        Play("wait 0.05");
        Movement.UpgradeCategory1 = category;
        Movement.UpgradeType1 = type;
        Play("wait 0.05", "click Upgrade1 Ugrade", "wait 0.05");
    }

    // Frames, and what they print, until the condition holds, at most the seconds given.
    static string Until(Func<bool> condition, float seconds)
    {
        string screen = "";
        // Runs at 60 frames per second, so 2 seconds means at most 120 frames. The condition is
        // checked before each frame: if it already holds, no frame runs and an empty string comes
        // back.
        for (int frame = 0; frame < seconds * 60 && !condition(); frame++)
            screen += Screen("wait 0.0167");
        return screen;
    }

    [Fact]
    public void NewGameSetsEverythingBackAndReachesTheMap()
    {
        Game.Start();
        // Every stat is pushed away from its start value so the next assertion can show that
        // StartGame resets them.
        Movement.speed = 1;
        Movement.health = 3;
        Movement.regen = 5;
        Upgrading.upg[2, 1] = 4;
        AttackController.DaggerDamage = 9;
        Movement.xpcount = 7;
        Play("click Menu StartGame");
        Assert.Equal("Loading", Engine.scene);
        // The reset has already happened by the time the Loading scene shows: speed 9, health and
        // maxhealth 100, regen 1, no upgrades, dagger damage 3, xp 0.
        Assert.Equal((9f, 100f, 100f, 1f, 0, 3f, 0f), (Movement.speed, Movement.health, Movement.maxhealth, Movement.regen, Upgrading.upg[2, 1], AttackController.DaggerDamage, Movement.xpcount));
        Play("wait 3");
        Assert.Equal("Battle1", Engine.scene);
        Assert.NotNull(GameObject.Find("Player"));
        Assert.Equal(71 + 1, Count("Barrel") + Count("RareBarrel")); // the map's and the first of Regenerate

        // The PowerShot unlocked, then a second new game: no shot fires, no cell of the first map stays marked.
        Upgrade(4, 1);
        Assert.Equal(1, AttackController.ShotLevel);
        // CloseGame leads back to the menu, whose Menu text reads "Start New Game".
        Play("click Pause CloseGame", "wait 0.1");
        Assert.Equal("Start New Game", Text("Menu"));
        // ShowUpdateInfo toggles the panel: the first click shows it and the second hides it.
        Play("click Menu ShowUpdateInfo");
        Assert.NotNull(GameObject.Find("UpdateInfo"));
        Play("click Menu ShowUpdateInfo");
        Assert.Null(GameObject.Find("UpdateInfo"));
        Play("click Menu StartGame");
        // Checked right after the second StartGame. No cell of Decorations may still hold 1 from
        // the first map.
        Assert.DoesNotContain(1, NdMapGenerator.Decorations.Cast<int>());
        Play("wait 5");
        Assert.Equal(0, Count("Shot"));

        // A fresh start, so that ExitGame is clicked on the main menu.
        Game.Start();
        Play("click Menu ExitGame");
        Assert.True(Game.quit);
    }

    [Fact]
    public void LoadingScreenSpinsWritesAndLoadsTheBattle()
    {
        Game.Start();
        Play("click Menu StartGame", "wait 0.3");
        float speed = GameObject.Find("Loader").GetComponent<Animator>().speed;
        // The spinner's animator speed is random within this range, and the loading time depends
        // on it.
        Assert.InRange(speed, 1.7f, 2.2f);
        Assert.Equal("Loading..", Text("Loader"));
        Play("wait 0.25");
        Assert.Equal("Loading...", Text("Loader"));
        // The waits add up to 0.3 + 0.25 + (2.4 - speed), which is 2.95 - speed. With speed 2.0
        // that is 0.95 s, still in Loading. The next 0.1 s brings the total to 1.05 s, in Battle1,
        // so the battle loads at about 3 - speed seconds.
        Play($"wait {3 - speed - 0.6f}");
        Assert.Equal("Loading", Engine.scene);
        Play("wait 0.1");
        Assert.Equal("Battle1", Engine.scene);
    }

    [Fact]
    public void MapIsFilledOnFreeCellsAndGetsABarrelEvery20Seconds()
    {
        NewGame();
        var walls = Engine.objects.Where(obj => obj.name.EndsWith("wall(Clone)")).Select(obj => obj.transform.position).ToList();
        // These four walls mark the map's outer edges on each side.
        Assert.Contains(walls, at => at.y == 80.5f);
        Assert.Contains(walls, at => at.y == -82.5f);
        Assert.Contains(walls, at => at.x == 201f);
        Assert.Contains(walls, at => at.x == -202f);
        // The egg is placed far from the middle: at least 150 units out along x.
        Assert.True(Math.Abs(GameObject.Find("egg1(Clone)").transform.position.x) >= 150);
        Assert.Equal(72, Count("Barrel") + Count("RareBarrel")); // the map's 71 and the first of Regenerate
        Assert.InRange(Count("RareBarrel"), 1, 25);
        Assert.Equal(181, Count("stone"));
        Assert.Equal(21, Count("Apple"));
        Assert.InRange(Count("mushroom"), 150, 211);
        Assert.Equal(2201, Count("grass") + Count("smallgrass") + Count("leaf"));
        string[] kinds = { "Barrel", "RareBarrel", "stone", "Apple", "mushroom", "grass", "smallgrass", "leaf" };
        // Positions are cut to int cells, which truncates toward zero. Each filled cell may hold
        // only one of these objects.
        var cells = Engine.objects.Where(obj => kinds.Contains(new string(obj.name.TakeWhile(char.IsLetter).ToArray())))
            .Select(obj => ((int)obj.transform.position.x, (int)obj.transform.position.y)).ToList();
        Assert.Equal(cells.Count, cells.Distinct().Count());
        // No object may sit on the player's cell or on a cell at Manhattan distance 1. For a
        // player at (3, 4), the cell (4, 4) has distance 1 and must be empty.
        Assert.DoesNotContain(cells, cell => Math.Abs(cell.Item1 - Player.x) + Math.Abs(cell.Item2 - Player.y) <= 1);
        // Twenty seconds later Regenerate has added exactly one more barrel.
        Play("wait 20");
        Assert.Equal(73, Count("Barrel") + Count("RareBarrel"));
    }

    [Fact]
    public void GroundLayoutsCoverTheMapsMiddle()
    {
        NewGame();
        var layouts = Engine.objects.Where(obj => obj.name.StartsWith("Layout") && obj.name.EndsWith("(Clone)")).Select(obj => obj.transform.position).ToList();
        Assert.Equal(17 * 9, layouts.Count);
        Assert.Equal(17 * 9, layouts.Distinct().Count());
        // Multiples of 12 from -96 to 96 give 17 values of x, and from -48 to 48 give 9 values of
        // y. With 153 distinct positions, every point of that grid holds exactly one layout.
        Assert.All(layouts, at => Assert.True(at.x % 12 == 0 && Math.Abs(at.x) <= 96 && at.y % 12 == 0 && Math.Abs(at.y) <= 48));
    }

    [Fact]
    public void PlayerWalksAtItsSpeedAndTheCameraFollowsWithinTheMap()
    {
        NewGame();
        Vector3 start = Player;
        Assert.InRange(start.x, -30, 29);
        Assert.InRange(start.y, -12, 11);
        // At speed 9, one second of full right input moves the player about 9 units along x and
        // leaves y unchanged.
        Play("axis 1 0", "wait 1");
        Assert.InRange(Player.x - start.x, 8.8f, 9.2f);
        Assert.Equal(start.y, Player.y);
        // Inside the map the camera sits on the player at z -5.
        Assert.Equal(new Vector3(Player.x, Player.y, -5), GameObject.Find("Camera").transform.position);
        // The player is placed beyond the map's edges. The input is set back to zero so it stays
        // there, and the camera stops at its limit of (189.75, -75.75).
        GameObject.Find("Player").transform.position = new Vector3(300, -100, 0);
        Play("axis 0 0", "wait 0.05");
        Assert.Equal(new Vector3(189.75f, -75.75f, -5), GameObject.Find("Camera").transform.position);
    }

    [Fact]
    public void HudShowsHealthXpLevelFpsAndStats()
    {
        NewGame();
        Play("click Pause PauseGame"); // no regeneration while the HUD is read
        Movement.health = 50;
        Movement.xpcount = 2;
        string screen = Screen("wait 0.02", "show");
        Assert.Contains("HpText: 50\n", screen);
        // The fill is health over maxhealth, so 50 of 100 gives 0.50. Likewise xp 2 of threshold 5
        // gives 0.40.
        Assert.Contains("HpBarfill 0.50\n", screen);
        Assert.Contains("XpText: Xp: 2/5\nLevelText: 1\nFPSText: 60 fps\n", screen);
        Assert.Contains("XpFill 0.40\n", screen);
        Assert.Contains("Info: Shot size: 1 | Shot Cooldown: 8 |", Screen("click Pause ToggleInfo", "show"));
        // A three-digit level is shown at font size 20.
        Movement.LevelCounter = 100;
        Play("wait 0.02");
        Assert.Equal("100", Text("LevelText"));
        Assert.Equal(20f, GameObject.Find("LevelText").GetComponent<TMP_Text>().fontSize);
    }

    [Fact]
    public void OrbCirclesThePlayerAndHitsABarrel()
    {
        NewGame();
        Transform orb = GameObject.Find("Orb1").transform;
        Vector3 from = orb.position;
        Play("wait 0.5");
        Vector3 to = orb.position;
        // After 0.5 s the orb is still 1.8 units from the player.
        Assert.InRange(MathF.Sqrt(MathF.Pow(to.x - Player.x, 2) + MathF.Pow(to.y - Player.y, 2)), 1.79f, 1.81f);
        float turned = MathF.Atan2(to.y - Player.y, to.x - Player.x) - MathF.Atan2(from.y - Player.y, from.x - Player.x);
        // Adding 4π and then taking the remainder by 2π brings the angle difference into the range
        // 0 to 2π, even when the orb crosses the ±π seam. For example, a raw value of -4.28
        // becomes 2.0, which is about 4 radians per second.
        Assert.InRange((turned + 4 * MathF.PI) % (2 * MathF.PI), 1.95f, 2.05f);

        // The barrel sits on the orb's circle, 1.8 units below the player, so the orb hits it
        // within one turn.
        GameObject barrel = Put(map => map.barrel, 0, -1.8f);
        string screen = Until(() => barrel.GetComponent<BarrelAI>().health < 50, 2);
        // Each orb hit takes 10, and one or two hits may land before the check runs. A hit barrel
        // is drawn at alpha 0.7.
        Assert.Contains(barrel.GetComponent<BarrelAI>().health, new[] { 40f, 30f });
        Assert.Equal(0.7f, barrel.GetComponent<Renderer>().material.color.a);
        Assert.Contains("sound LootBoxDamage at volume 1", screen);
        Assert.Null(GameObject.Find("Orb2"));
        // This upgrade adds a second orb and no third.
        Upgrade(2, 4);
        Assert.NotNull(GameObject.Find("Orb2"));
        Assert.Null(GameObject.Find("Orb3"));
    }

    [Fact]
    public void BrokenBarrelsDropXpOrbsAndAreGone()
    {
        NewGame();
        // The +2 on each bound of the drop ranges below goes with level 10, which is set here.
        Movement.LevelCounter = 10;
        GameObject barrel = Put(map => map.barrel, 6, 0), rare = Put(map => map.barrel2, -6, 0);
        // Counts XP clones inside a 1.1-unit square around the barrel's spot.
        Func<GameObject, int> drops = from => Engine.objects.Count(obj => obj.name == "XP(Clone)"
            && Math.Abs(obj.transform.position.x - from.transform.position.x) <= 1.1f && Math.Abs(obj.transform.position.y - from.transform.position.y) <= 1.1f);
        Play("wait 0.05");
        // At 6 units away, both barrels are out of the orb's 1.8 reach.
        Assert.True(barrel.activeSelf && rare.activeSelf);
        // Health at zero breaks a common barrel, and below zero breaks a rare one. Rare barrels
        // start at 100 health.
        barrel.GetComponent<BarrelAI>().health = 0;
        Assert.Contains("sound BarrelDestroy at volume 2", Screen("wait 0.02"));
        Assert.False(barrel.activeSelf);
        Assert.InRange(drops(barrel), 5 + 2, 8 + 2);
        Assert.Equal(100f, rare.GetComponent<RareBarrelAI>().health);
        rare.GetComponent<RareBarrelAI>().health = -1;
        Assert.Contains("sound BarrelDestroy at volume 1", Screen("wait 0.02"));
        Assert.False(rare.activeSelf);
        Assert.InRange(drops(rare), 40 + 2, 49 + 2);
    }

    [Fact]
    public void DaggersFlyInVolleysAndHitBarrels()
    {
        NewGame();
        // Crit chance 0 makes each hit deal exactly its base damage.
        Movement.critchance = 0;
        Play("wait 1");
        Assert.Equal(0, Count("Dagger"));
        GameObject barrel = Put(map => map.barrel, 4, 0);
        Upgrade(3, 1);
        Until(() => Count("Dagger") > 0, 1);
        GameObject dagger = Engine.objects.First(obj => obj.name == "Dagger(Clone)");
        Vector3 from = dagger.transform.position;
        Play("wait 0.25");
        // The dagger flies straight along +x at about 16 units per second, so 0.25 s gives 4 ± 0.3
        // units.
        Assert.InRange(dagger.transform.position.x - from.x, 16 * 0.25f - 0.3f, 16 * 0.25f + 0.3f);
        Assert.Equal(from.y, dagger.transform.position.y);
        Play("wait 0.3");
        Assert.Equal(3, Count("Dagger"));
        // With three daggers at 3 damage each, the barrel 4 units away goes from 50 to 41.
        Assert.Equal(50 - 3 * 3f, barrel.GetComponent<BarrelAI>().health);
        Play("wait 0.8");
        // Every dagger is inactive by now, yet Count still finds all three, because inactive
        // clones are counted.
        Assert.DoesNotContain(Engine.objects, obj => obj.activeSelf && obj.name == "Dagger(Clone)");
        Play("wait 1.2");
        Assert.Equal(3, Count("Dagger"));
        Play("wait 0.2");
        // The next volley adds only one new clone, which suggests inactive daggers are reused for
        // the rest.
        Assert.Equal(4, Count("Dagger"));
    }

    [Fact]
    public void PowerShotsFlyOutAndHitBarrels()
    {
        NewGame();
        Movement.critchance = 0;
        // Moved beyond the wall positions the map test checks, so no barrels from the map are
        // nearby.
        GameObject.Find("Player").transform.position = new Vector3(300, 0, 0);
        Upgrade(4, 1);
        Until(() => Count("Shot") > 0, 1);
        // The first volley fires two shots at once.
        Assert.Equal(2, Count("Shot"));
        Transform shot = Engine.objects.First(obj => obj.name == "Shot(Clone)").transform;
        Vector3 from = shot.position, up = shot.up;
        GameObject barrel = Put(map => map.barrel, up.x * 5, up.y * 5);
        Play("wait 0.5");
        // Shots travel along their up vector at about 22 units per second, so 0.5 s gives 11 ± 0.4
        // units on each axis. That passes the barrel placed 5 units out.
        Assert.InRange(shot.position.x - from.x, up.x * 11 - 0.4f, up.x * 11 + 0.4f);
        Assert.InRange(shot.position.y - from.y, up.y * 11 - 0.4f, up.y * 11 + 0.4f);
        // Each shot hit takes 30, and one or two may land.
        Assert.Contains(barrel.GetComponent<BarrelAI>().health, new[] { 50 - 30f, 50 - 60f });
        Play("wait 0.6");
        Assert.False(shot.gameObject.activeSelf);
        // At about 7.9 s after firing there are still 2 shots, and by 8.1 s a new pair has
        // appeared. This matches the "Shot Cooldown: 8" that the HUD info shows.
        Play("wait 6.8");
        Assert.Equal(2, Count("Shot"));
        Play("wait 0.2");
        Assert.Equal(4, Count("Shot"));
    }

    [Fact]
    public void XpOrbsArePickedUpOrExpire()
    {
        NewGame();
        GameObject.Find("Player").transform.position = new Vector3(300, 0, 0);
        GameObject near = Object.Instantiate(Movement.xp2, Player + new Vector3(0.5f, 0, 0), Quaternion.identity),
                   far = Object.Instantiate(Movement.xp2, Player + new Vector3(6, 0, 0), Quaternion.identity);
        // The orb 0.5 units away is picked up within a few frames and adds 1 xp. The one 6 units
        // away stays.
        Assert.Contains("sound XpPickup at volume 0.2", Screen("wait 0.05"));
        Assert.Equal(1f, Movement.xpcount);
        Assert.False(near.activeSelf);
        Play("wait 59.8");
        // The orb that was left is still there at about 59.85 s and gone by 60.15 s, so it lasts
        // about 60 seconds.
        Assert.True(far.activeSelf);
        Play("wait 0.3");
        Assert.False(far.activeSelf);
    }

    [Fact]
    public void ApplesHealUpToMaxHealth()
    {
        NewGame();
        Movement.health = 50;
        GameObject apple = Put(map => map.apple, 0.5f, 0);
        Assert.Contains("sound ApplePickup at volume 0.5", Screen("wait 0.02"));
        // An apple heals 30. The range allows for a little regeneration during the frame.
        Assert.InRange(Movement.health, 80, 81);
        Assert.False(apple.activeSelf);
        Movement.health = 90;
        Put(map => map.apple, 0, 0.5f);
        Play("wait 0.02");
        // Healing stops at maxhealth, so 90 plus 30 ends at 100.
        Assert.Equal(Movement.maxhealth, Movement.health);
    }

    [Fact]
    public void HealthRegeneratesBelowMaxHealth()
    {
        NewGame();
        Movement.health = 50;
        Play("wait 3");
        // Regeneration at 1 per second gives 2 to 3 health over 3 seconds.
        Assert.InRange(Movement.health, 52, 53);
        Movement.health = Movement.maxhealth;
        Play("wait 2");
        Assert.Equal(Movement.maxhealth, Movement.health);
    }

    [Fact]
    public void LevelUpStopsTimeAndShowsThreeDifferentOffers()
    {
        NewGame();
        Movement.xpcount = 6;
        Assert.Contains("sound LevelUP at volume 0.7", Screen("wait 0.1"));
        // Xp 6 against threshold 5 gives level 2 with 1 xp left over. The next threshold is 6, and
        // time stops while the cards show.
        Assert.Equal((1f, 2, 0f), (Movement.xpcount, Movement.LevelCounter, Time.timeScale));
        Assert.Equal("Xp: 1/6", Text("XpText"));
        Assert.All(new[] { "Upgrade1", "Upgrade2", "Upgrade3", "BackgroundBlack" }, name => Assert.NotNull(GameObject.Find(name)));
        Assert.Null(GameObject.Find("Pause"));
        Assert.Equal(3, new[] { (Movement.UpgradeCategory1, Movement.UpgradeType1), (Movement.UpgradeCategory2, Movement.UpgradeType2), (Movement.UpgradeCategory3, Movement.UpgradeType3) }.Distinct().Count());
        // Picking a card restarts time for the tests that follow.
        Play("click Upgrade3 Ugrade");
    }

    [Fact]
    public void ChosenCardShowsAndAppliesItsOffer()
    {
        NewGame();
        Movement.xpcount = 5;
        Play("wait 0.05");
        Movement.UpgradeCategory2 = 1;
        Movement.UpgradeType2 = 2;
        // Card 2 is overwritten after the roll and before the show command, so the card's text
        // follows the new values.
        Assert.Contains("Upgrade2: Speed / Increases your speed by 0.25\n", Screen("wait 0.05", "show"));
        Play("click Upgrade2 Ugrade");
        // Taking the card adds 0.25 to speed, records the upgrade level in upg, restarts time and
        // ends the upgrading state.
        Assert.Equal((9.25f, 1, 1f, false), (Movement.speed, Upgrading.upg[1, 2], Time.timeScale, Movement.IsUpgrading));
        Assert.All(new[] { "Upgrade1", "Upgrade2", "Upgrade3", "BackgroundBlack" }, name => Assert.Null(GameObject.Find(name)));
        Assert.NotNull(GameObject.Find("Pause"));
    }

    [Fact]
    public void AttackIconsAppearInTurnWithTheirCounts()
    {
        NewGame();
        float orbs = GameObject.Find("OrbIcon").transform.position.x;
        Assert.Null(GameObject.Find("DaggerIcon"));
        Assert.Null(GameObject.Find("ShotIcon"));
        Upgrade(4, 1);
        // Icons are laid out in unlock order, 120 units apart. The shot icon, unlocked second,
        // sits at +120, and its text shows the upgrade count.
        Assert.Equal((orbs + 120, "1"), (GameObject.Find("ShotIcon").transform.position.x, Text("ShotIcon")));
        Upgrade(2, 1);
        Assert.Equal("2", Text("OrbIcon"));
        Upgrade(3, 1);
        Upgrade(3, 2);
        // The dagger icon, unlocked third, sits at +240. It shows 2 after its two dagger upgrades.
        Assert.Equal((orbs + 240, "2"), (GameObject.Find("DaggerIcon").transform.position.x, Text("DaggerIcon")));
    }

    [Fact]
    public void PauseMenuStopsTimeShowsInfoAndCloses()
    {
        NewGame();
        // The first PauseGame stops time and plays Select. The second starts time again and plays
        // Unpause.
        Assert.Contains("sound Select at volume 0.5", Screen("click Pause PauseGame"));
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("PauseAura"));
        Assert.NotNull(GameObject.Find("BackgroundBlack"));
        Assert.Contains("sound Unpause at volume 0.5", Screen("click Pause PauseGame"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("PauseAura"));
        Assert.Null(GameObject.Find("BackgroundBlack"));
        Play("click Pause ToggleInfo");
        Assert.NotNull(GameObject.Find("Info"));
        Play("click Pause ToggleInfo");
        Assert.Null(GameObject.Find("Info"));
        // Closing from inside the pause still sets timeScale back to 1 before going to the menu.
        Play("click Pause PauseGame", "click Pause CloseGame");
        Assert.Equal((1f, "Main Screen"), (Time.timeScale, Engine.scene));
    }

    [Fact]
    public void DamageLessDefenceAndDeathBackToTheMenu()
    {
        NewGame();
        Movement.defence = 5;
        Movement.TakeDamage(30);
        // Defence is taken off each hit, so 30 - 5 = 25 damage leaves 75.
        Assert.Equal(75f, Movement.health);
        Movement.TakeDamage(200);
        Play("wait 0.1");
        Assert.Equal("SampleScene", Engine.scene);
        Assert.Equal("Start New Game", Text("Menu"));
    }

    [Fact]
    public void SoundIsASourceAtTheSpotGoneAfterItsClip()
    {
        NewGame();
        Vector3 spot = Put(map => map.apple, 0.5f, 0).transform.position;
        Assert.Contains("sound ApplePickup at volume 0.5", Screen("wait 0.02"));
        // The newest AudioSource in Engine.objects is the pickup sound, placed at the apple's
        // spot.
        AudioSource sound = Engine.objects.Select(obj => obj.GetComponent<AudioSource>()).Last(source => source != null);
        Assert.Equal(("ApplePickup", 0.5f, spot), (sound.clip.name, sound.volume, sound.transform.position));
        Play("wait 0.12");
        // A Unity object compares equal to null once it is destroyed, so this line checks that the
        // sound is gone about 0.12 s later.
        Assert.True(sound == null);
    }
}
