// The rules the jobs rest on: offers and their caps, the level threshold, dagger directions, upgrade tables and crit.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static JobTests;

/// <summary>
/// The helpers come from JobTests. Some tests drive Movement and Upgrading directly, without a
/// scene.
/// </summary>
public class RuleTests
{
    [Fact]
    public void OffersUnlockFirstAndStayWithinTheirCaps()
    {
        // With all upgrade levels at zero, any card rolled in categories 3 and 4 can only be type
        // 1, their unlock.
        Upgrading.MakeArrayZero();
        for (int i = 0; i < 300; i++)
        {
            Movement.Shuffle(1);
            if (Movement.UpgradeCategory1 >= 3)
                Assert.Equal(1, Movement.UpgradeType1);
        }
        // Every listed upgrade is set to its cap, which leaves only types 1 to 3 of category 1
        // below it.
        foreach ((int category, int type, int cap) in new[] { (1, 4, 9), (1, 5, 10), (1, 6, 10), (2, 1, 5), (2, 2, 4), (2, 3, 3), (2, 4, 2),
            (3, 1, 1), (3, 2, 4), (3, 3, 2), (3, 4, 4), (3, 5, 4), (4, 1, 1), (4, 2, 4), (4, 3, 4), (4, 4, 3), (4, 5, 3) })
            Upgrading.upg[category, type] = cap;
        for (int i = 0; i < 300; i++)
        {
            Movement.Shuffle(2);
            // Once every other offer is capped, card 2 can only come from category 1, types 1 to
            // 3.
            Assert.Equal(1, Movement.UpgradeCategory2);
            Assert.InRange(Movement.UpgradeType2, 1, 3);
        }
        // Sets the levels back to zero, because upg is shared with the other tests.
        Upgrading.MakeArrayZero();
    }

    [Fact]
    public void LevelThresholdGrowsAndEveryLevelOffersThreeDifferentCards()
    {
        NewGame();
        // Thresholds for levels 1 to 7. Each level's xp is set exactly to its threshold, so no xp
        // carries over and the next level starts at 0.
        foreach (int threshold in new[] { 5, 6, 7, 8, 10, 12, 14 })
        {
            Assert.Equal($"Xp: 0/{threshold}", Text("XpText"));
            Movement.xpcount = threshold;
            Play("wait 0.05");
            Assert.Equal(3, new[] { (Movement.UpgradeCategory1, Movement.UpgradeType1), (Movement.UpgradeCategory2, Movement.UpgradeType2), (Movement.UpgradeCategory3, Movement.UpgradeType3) }.Distinct().Count());
            Play("click Upgrade1 Ugrade", "wait 0.02");
        }
    }

    [Fact]
    public void DaggerDirectionsFollowTheirUpgrades()
    {
        NewGame();
        GameObject.Find("Player").transform.position = new Vector3(300, 0, 0);
        Upgrade(3, 1);
        foreach ((int upgrades, int directions) in new[] { (0, 1), (1, 2), (2, 3), (3, 4), (4, 8) })
        {
            // Dagger direction levels 0 to 4 should give 1, 2, 3, 4 and 8 directions.
            Upgrading.upg[3, 5] = upgrades;
            int before = Count("Dagger");
            // Waits up to 200 frames, about 3.3 s, for the next volley.
            for (int frame = 0; frame < 200 && Count("Dagger") == before; frame++)
                Play("wait 0.0167");
            // Skip(before) keeps only the clones added since the count was taken, which relies on
            // Engine.objects listing new objects last. Each direction gives a distinct position.
            var volley = Engine.objects.Where(obj => obj.name == "Dagger(Clone)").Skip(before).Select(obj => obj.transform.position).ToList();
            Assert.Equal(directions, volley.Distinct().Count());
            Assert.Equal(directions, AttackController.DaggerDirection);
        }
    }

    [Fact]
    public void EachUpgradeAppliesToItsTable()
    {
        NewGame();
        Func<float> orbSize = () => GameObject.Find("Orb1").transform.localScale.x, shotSize = () => GameObject.Find("Player").GetComponent<Movement>().Shot.transform.localScale.x;
        // Each row gives the amount one upgrade adds to its stat. The unlocks (3, 1) and (4, 1)
        // and the direction upgrade (3, 5) are not in the list.
        foreach ((int category, int type, Func<float> stat, float change) in new (int, int, Func<float>, float)[] {
            (1, 1, () => Movement.maxhealth, 10), (1, 2, () => Movement.speed, 0.25f), (1, 3, () => Movement.regen, 0.1f),
            (1, 4, () => Movement.critchance, 1), (1, 5, () => Movement.critmultiplier, 0.1f), (1, 6, () => Movement.defence, 1),
            (2, 1, () => AttackController.OrbitDamage, 2), (2, 2, () => AttackController.OrbitSpeed, 0.9f), (2, 3, orbSize, 0.7f),
            (3, 2, () => AttackController.DaggerDamage, 0.5f), (3, 3, () => AttackController.DaggerAmount, 1), (3, 4, () => AttackController.DaggerCooldown, -0.25f),
            (4, 2, shotSize, 1), (4, 3, () => AttackController.ShotDamage, 5), (4, 4, () => AttackController.ShotCooldown, -1), (4, 5, () => AttackController.ShotAmount, 1) })
        {
            float before = stat();
            Upgrade(category, type);
            // Compared to 3 decimal places, so float rounding does not matter.
            Assert.Equal(before + change, stat(), 3);
        }
    }

    [Fact]
    public void CritMultipliesOnlyWithinItsChance()
    {
        Movement.critchance = 100;
        Movement.critmultiplier = 2.5f;
        // At 100 percent chance crit always returns the multiplier, and at 0 percent it returns 1.
        Assert.Equal(2.5f, Movement.crit());
        Movement.critchance = 0;
        Assert.Equal(1f, Movement.crit());
    }
}
