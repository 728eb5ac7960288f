/*
 * Drives one of three upgrade choice cards. Each frame the card takes its category and type from
 * the Movement static fields that match its tag and shows the matching title and description. When
 * chosen, Ugrade applies the effect to static stats on Movement or AttackController, or to object
 * scales. It then counts the pick in the shared static upg table, hides all three cards and
 * resumes time. Because both upg and the stats are static, every card instance reads and changes
 * the same values.
 */
using UnityEngine;
using TMPro;

public class Upgrading : MonoBehaviour
{
    public GameObject BaseAttack1;
    public GameObject BaseAttack2;
    public GameObject BaseAttack3;
    public GameObject Upgrade;
    public GameObject shot;
    public GameObject Upgrade1;
    public GameObject Upgrade2;
    public GameObject Upgrade3;
    public TMP_Text UpTitle;
    public TMP_Text UpDesc;
    public GameObject BackgroundBlack;
    public GameObject pause;
    /// <summary>
    /// Pick counter indexed as [category, type], shared by every instance; Ugrade adds one per
    /// pick, so indices must stay within 0 to 104.
    /// </summary>
    public static int[,] upg = new int[105, 105];
    public int UpgradeCategory = 0;
    public int UpgradeType = 0;


    /// <summary>
    /// Resets every cell of the 105 by 105 counter table to zero; being static, it can be called
    /// without any card instance.
    /// </summary>
    public static void MakeArrayZero()
    {
        for (int i = 0; i < 105; i++)
        {
            for (int j = 0; j < 105; j++)
            {
                upg[i, j] = 0;
            }

        }
    }

    /// <summary>
    /// Runs every frame, so a card always reflects the latest values in Movement; an object with
    /// none of the three tags keeps whatever category and type it last held.
    /// </summary>
    public void Update()
    {
        // Assign to the correct choices. 
        if (this.gameObject.tag == "Upgrade1")
        {
            UpgradeCategory = Movement.UpgradeCategory1;
            UpgradeType = Movement.UpgradeType1;
        }
        else if (this.gameObject.tag == "Upgrade2")
        {
            UpgradeCategory = Movement.UpgradeCategory2;
            UpgradeType = Movement.UpgradeType2;
        }
        else if (this.gameObject.tag == "Upgrade3")
        {
            UpgradeCategory = Movement.UpgradeCategory3;
            UpgradeType = Movement.UpgradeType3;
        }
        // Text is rebuilt every frame rather than once, which lets the card follow new rolls
        // written into Movement while it stays visible.
        ShowText();
    }

    public void ShowText()
    {
        // Because ShowText is called from Update, this logs the category once per frame for each
        // active card.
        Debug.Log(UpgradeCategory.ToString());

        // "Main"
        if (UpgradeCategory == 1)
        {
            if (UpgradeType == 1)
            {
                UpTitle.SetText("Max Health");
                UpDesc.SetText($"Increases your health by 10%");
            }
            else if (UpgradeType == 2)
            {
                UpTitle.SetText("Speed");
                UpDesc.SetText($"Increases your speed by 0.25");
            }
            else if (UpgradeType == 3)
            {
                UpTitle.SetText("Health Regen");
                UpDesc.SetText($"Increases your health regeneration by 10%");
            }
            else if (UpgradeType == 4)
            {
                UpTitle.SetText("Crit Hit Rate");
                UpDesc.SetText($"Increases your critical hit chance by 1%");
            }
            else if (UpgradeType == 5)
            {
                UpTitle.SetText("Crit Hit Damage");
                UpDesc.SetText($"Increases your critical hit damage multiplier by 0.1x");
            }
            else if (UpgradeType == 6)
            {
                UpTitle.SetText("Defense");
                UpDesc.SetText($"Increases your defense by 1");
            }
        }
        // Increases the damage and stuff.
        else if (UpgradeCategory == 2)
        {
            if (UpgradeType == 1)
            {
                UpTitle.SetText("Orb Damage");
                UpDesc.SetText($"Your orb's damage is increased by 2");
            }
            else if (UpgradeType == 2)
            {
                UpTitle.SetText("Orb Speed");
                UpDesc.SetText($"Your orb's speed is increased by 0.9");
            }
            else if (UpgradeType == 3)
            {
                UpTitle.SetText("Orb Scale");
                UpDesc.SetText($"Your orb's scale is increased by 0.7 on both axis");
            }

            else if (UpgradeType == 4)
            {
                UpTitle.SetText("Number of Orbs");
                UpDesc.SetText($"You now have one more orb");
            }


        }

        // Daggers
        else if (UpgradeCategory == 3)
        {
            if (UpgradeType == 1)
            {
                UpTitle.SetText("UNLOCK DAGGERS");
                UpDesc.SetText($"New attack: Daggers");
            }
            else if (UpgradeType == 2)
            {
                UpTitle.SetText("Dagger Damage");
                UpDesc.SetText($"Increases each dagger's damage by 1");
            }
            else if (UpgradeType == 3)
            {
                UpTitle.SetText("Dagger Pulses");
                UpDesc.SetText($"Increases the number of daggers per pulse by 1");
            }
            else if (UpgradeType == 4)
            {
                UpTitle.SetText("Dagger Cooldown");
                UpDesc.SetText($"Daggers fire 0.25 seconds faster");
            }
            else if (UpgradeType == 5)
            {
                UpTitle.SetText("Number of Directions");
                UpDesc.SetText($"Adds more Dagger Waves in different directions");
            }
        }

        // Powershot
        else if (UpgradeCategory == 4)
        {
            if (UpgradeType == 1)
            {
                UpTitle.SetText("UNLOCK POWERSHOT");
                UpDesc.SetText($"New attack: PowerShot");
            }
            else if (UpgradeType == 2)
            {
                UpTitle.SetText("Shot Size");
                UpDesc.SetText($"Increases shot's size by 1 on both axis");
            }
            else if (UpgradeType == 3)
            {
                UpTitle.SetText("Shot Damage");
                UpDesc.SetText($"Increases the shot's damage by 5");
            }
            else if (UpgradeType == 4)
            {
                UpTitle.SetText("Shot Cooldown");
                UpDesc.SetText($"The PowerShot fires 1 seconds faster");
            }
            else if (UpgradeType == 5)
            {
                UpTitle.SetText("Shot Amount");
                UpDesc.SetText($"The PowerShot fires one more time in a random direction");
            }
        }
    }

    /// <summary>
    /// Applies the effect first, then counts it, then resumes play; the counter is bumped even when
    /// no category branch matched, as long as both indices lie within the table.
    /// </summary>
    public void Ugrade()
    {
        // Main stuff
        if (UpgradeCategory == 1)
        {
            UpgradeMain();
        }
        // base attack stuff
        else if (UpgradeCategory == 2)
        {
            UpgradeBaseAttack();
        }
        // Dagger stuff.
        else if (UpgradeCategory == 3)
        {
            UpgradeDaggers();
        }
        else if (UpgradeCategory == 4)
        {
            UpgradeShot();
        }
        upg[UpgradeCategory, UpgradeType] += 1;

        // Resume.
        Upgrade1.SetActive(false);
        Upgrade2.SetActive(false);
        Upgrade3.SetActive(false);
        BackgroundBlack.SetActive(false);
        pause.SetActive(true);
        // Restoring the time scale to 1 and clearing IsUpgrading together hand control back to
        // normal gameplay.
        Time.timeScale = 1f;
        Movement.IsUpgrading = false;
    }


    public void UpgradeMain()
    {
        if (UpgradeType == 1)
        {
            // Growth compounds because it is ten percent of the current value: 100 becomes 110,
            // then 121, then 133.1.
            Movement.maxhealth += (0.1f * Movement.maxhealth);
        }
        else if (UpgradeType == 2)
        {
            Movement.speed += 0.25f;
        }
        else if (UpgradeType == 3)
        {
            // Also compounds multiplicatively, so a regeneration of 0 stays at 0 however many
            // times this is picked.
            Movement.regen += (0.1f * Movement.regen);
        }
        else if (UpgradeType == 4)
        {
            Movement.critchance += 1;
        }
        else if (UpgradeType == 5)
        {
            Movement.critmultiplier += 0.1f;
        }
        else if (UpgradeType == 6)
        {
            Movement.defence += 1;
        }
    }

    public void UpgradeBaseAttack()
    {
        if (UpgradeType == 1)
        {
            AttackController.OrbitDamage += 2;
        }
        else if (UpgradeType == 2)
        {
            AttackController.OrbitSpeed += 0.9f;
        }
        else if (UpgradeType == 3)
        {
            // Only BaseAttack1's scale is read, and the result is written to all three orbs, so
            // they all end at BaseAttack1's x and y plus 0.7 with z unchanged; for example 1
            // becomes 1.7.
            Vector3 a = BaseAttack1.transform.localScale;
            a.x += 0.7f;
            a.y += 0.7f;
            // The orbit distance grows by 0.06 alongside the size on each pick.
            AttackController.OrbitDistance += 0.06f;

            BaseAttack1.transform.localScale = a;
            BaseAttack2.transform.localScale = a;
            BaseAttack3.transform.localScale = a;
        }
    }

    public void UpgradeDaggers()
    {
        if (UpgradeType == 1)
        {
            // Each pick raises the level by one; the same value serves for unlocking.
            AttackController.DaggerLevel += 1;
        }
        else if (UpgradeType == 2)
        {
            AttackController.DaggerDamage += 0.5f;
        }
        else if (UpgradeType == 3)
        {
            // Each extra dagger per pulse also raises dagger speed by 3, so two picks add two
            // daggers and 6 speed.
            AttackController.DaggerAmount += 1;
            AttackController.DaggerSpeed += 3f;
        }
        else if (UpgradeType == 4)
        {
            // Nothing limits the subtraction: a cooldown of 2 becomes 1 after four picks and keeps
            // falling after that.
            AttackController.DaggerCooldown -= 0.25f;
        }
    }

    public void UpgradeShot()
    {
        if (UpgradeType == 1)
        {
            AttackController.ShotLevel += 1;
        }
        else if (UpgradeType == 2)
        {
            // localScale returns a Vector3 struct copy, so it is changed locally and assigned back
            // for the change to take effect; only x and y grow, by 1 each.
            Vector3 scaleChanger = shot.transform.localScale;
            scaleChanger.x += 1;
            scaleChanger.y += 1;
            shot.transform.localScale = scaleChanger;
        }
        else if (UpgradeType == 3)
        {
            // Adds a flat 5 per pick: three picks add 15.
            AttackController.ShotDamage += 5f;
        }
        else if (UpgradeType == 4)
        {
            // Subtracts a full second per pick with no lower bound.
            AttackController.ShotCooldown -= 1f;
        }
        else if (UpgradeType == 5)
        {
            // Each pick adds one to the number of shots fired.
            AttackController.ShotAmount += 1;
        }
    }
}
