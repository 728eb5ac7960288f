/*
 * Runs the player: reads input to move it and drags a clamped camera along with it. It keeps
 * health, XP and level in static fields that other scripts read and change, and drives the
 * level-up flow. Start rolls the first three upgrade offers, begins the FPS and regeneration
 * loops, and places the player, marking its cell and four neighbours in
 * NdMapGenerator.Decorations. Each frame, Update moves the player, redraws the bars and stats
 * text, and checks for a level-up. A level-up rerolls offers through StartShuffle and Shuffle,
 * freezes time and shows the three upgrade panels while IsUpgrading is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
public class Movement : MonoBehaviour
{
    //Stats
    public static float speed = 9f,
                        health = 100f,
                        maxhealth = 100f,
                        critmultiplier = 2f,
                        critchance = 1f,
                        regen = 0.2f,
                        defence = 0f;
    
    //Misc
    public static float xpcount = 0f;
    public static int LevelCounter = 1;
    /// <summary>
    /// XP needed for the next level. It is an int, so the growth formula in UpdateXp uses integer
    /// division.
    /// </summary>
    private int LevelThreshold = 5;
    /// <summary>
    /// Static copy of the xp prefab, set in Start, so that the static SpawnXP can instantiate it
    /// without an instance.
    /// </summary>
    public static GameObject xp2;
    
    //Upgrade Buttons
    public static int UpgradeCategory1 = 0,
                        UpgradeCategory2 = 0,
                        UpgradeCategory3 = 0,
                        UpgradeType1 = 0,
                        UpgradeType2 = 0,
                        UpgradeType3 = 0;
    /// <summary>
    /// Set by UpdateXp when the upgrade panels open. While it is true no further level-up is
    /// processed, even if xpcount still meets the threshold.
    /// </summary>
    public static bool IsUpgrading = false;
    
    //Objects
    public GameObject xp,
                    Camera,
                    BaseAttack,
                    Shot,
                    Menu,
                    XpFill,
                    HpBarfill,
                    pause,
                    BackgroundBlack,
                    Upgrade1,
                    Upgrade2,
                    Upgrade3;
    
    //Displays
    public TMP_Text FullDisplay,
                    XpDisplay,
                    LevelDisplay,
                    FPSDisplay,
                    HpDisplay;
    /// <summary>
    /// Start-up positions and scales of the bar fills. The scales are the full-width reference that
    /// DisplayBars multiplies by the current fraction.
    /// </summary>
    private Vector3 XPPos,
                    HPPos,
                    HPScale,
                    XPScale;

    //Sounds
    public AudioClip LevelUP;

    //Misc
    private float count;
    void Start()
    {
        // Caches the bars' full size before DisplayBars begins shrinking them.
        XPPos = XpFill.transform.position;
        HPPos = HpBarfill.transform.position;
        HPScale = HpBarfill.transform.localScale;
        XPScale = XpFill.transform.localScale;
        // The shuffle work runs inside the StartCoroutine call, before the first yield, so the
        // offers are ready when Start returns.
        StartCoroutine(StartShuffle());
        StartCoroutine(FPS());
        xp2 = xp;
        StartCoroutine(RegenHealth());
        
        //Player Appearing

        int RandomXAppearance = UnityEngine.Random.Range(-30, 30),
            RandomYAppearance = UnityEngine.Random.Range(-12, 12);
        // Int Range excludes its maximum, so the spawn cell is x in -30..29 and y in -12..11.
        Vector3 PlayerPos = new Vector3(RandomXAppearance, RandomYAppearance, 0f);
        gameObject.transform.position = PlayerPos;
        // Dec_Eq shifts world coordinates to non-negative array indices. Setting the spawn cell
        // and its four neighbours to 1 marks them occupied for any placement loop that skips cells
        // holding 1.
        NdMapGenerator.Decorations[RandomXAppearance + NdMapGenerator.Dec_Eq, RandomYAppearance + NdMapGenerator.Dec_Eq] = 1;
        NdMapGenerator.Decorations[RandomXAppearance + 1 + NdMapGenerator.Dec_Eq, RandomYAppearance + NdMapGenerator.Dec_Eq] = 1;
        NdMapGenerator.Decorations[RandomXAppearance - 1 + NdMapGenerator.Dec_Eq, RandomYAppearance + NdMapGenerator.Dec_Eq] = 1;
        NdMapGenerator.Decorations[RandomXAppearance + NdMapGenerator.Dec_Eq, RandomYAppearance - 1 + NdMapGenerator.Dec_Eq] = 1;
        NdMapGenerator.Decorations[RandomXAppearance + NdMapGenerator.Dec_Eq, RandomYAppearance + 1 + NdMapGenerator.Dec_Eq] = 1;
 
        //Collision stuff
        Rigidbody rb = GetComponent<Rigidbody>();
        // Extra solver iterations, continuous collision detection and interpolation reduce
        // tunnelling and jitter for this body.
        if (rb != null) {
            rb.solverIterations = 10;
            rb.solverVelocityIterations = 10;
            rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
            rb.interpolation = RigidbodyInterpolation.Interpolate;
        }

        Collider col = GetComponent<Collider>();
        if (col != null) {
            // A new material gives the player moderate friction and a little bounce in collisions.
            PhysicMaterial PhysMat = new PhysicMaterial();
            PhysMat.dynamicFriction = 0.6f;
            PhysMat.staticFriction = 0.6f;
            PhysMat.bounciness = 0.2f;
            col.material = PhysMat;
        }
    }

    // Update is called once per frame
    void Update()
    {
        CharacterMove();
        DisplayBars();
        StatsDisplay();
        // Started every frame, but it returns at once unless a level-up is due and IsUpgrading is
        // false.
        StartCoroutine(UpdateXp());

        // Health at zero or below reloads the named scene.
        if (health <= 0f)
        {
            SceneManager.LoadScene("SampleScene");
        }
    }

    /// <summary>
    /// Draws one upgrade offer into slot type (1 to 3; other values draw but store nothing). It
    /// rolls a category, then a type for it, and rerolls both whenever Upgrading.upg shows that
    /// type already at its cap. Category 1 types 1 to 3 have no cap, so a valid draw always exists
    /// and the loop ends.
    /// </summary>
    public static void Shuffle(int type)
    {
        int RandomUpgrade_CategoryType, RandomUpgrade_Type = 0;

        while (true)
        {
            // Int Range excludes the maximum, so categories are 1 to 4.
            RandomUpgrade_CategoryType = UnityEngine.Random.Range(1, 5);
            
            if (RandomUpgrade_CategoryType == 1)
                RandomUpgrade_Type = UnityEngine.Random.Range(1, 7);
            
            else if (RandomUpgrade_CategoryType == 2)
                RandomUpgrade_Type = UnityEngine.Random.Range(1, 5);
                
            else if (RandomUpgrade_CategoryType == 3)
            {
                // Type 1 here acts as a one-time unlock. Until upg[3,1] is non-zero it is the only
                // choice; afterwards types 2 to 5 are drawn, and type 1 would be blocked anyway by
                // its cap of 1 below.
                if (Upgrading.upg[3,1] == 0)
                    RandomUpgrade_Type = 1;
                else
                    RandomUpgrade_Type = UnityEngine.Random.Range(2,6);
            }

            else if (RandomUpgrade_CategoryType == 4)
            {
                if (Upgrading.upg[4,1] == 0)
                    RandomUpgrade_Type = 1;
                else
                    RandomUpgrade_Type = UnityEngine.Random.Range(2,6);
            }

            // Each check compares the level in upg[category,type] with its cap. For example,
            // category 2 type 4 at level 2 hits continue, and the whole draw repeats, category
            // included.
            if (RandomUpgrade_CategoryType == 1)
            {
                if (RandomUpgrade_Type == 4) 
                    if (Upgrading.upg[1,4] >= 9)
                        continue;

                if (RandomUpgrade_Type == 5) 
                    if (Upgrading.upg[1,5] >= 10)
                        continue;
                    
                if (RandomUpgrade_Type == 6) 
                    if (Upgrading.upg[1,6] >= 10)
                        continue;
                    
                break;
            }

            else if (RandomUpgrade_CategoryType == 2)
            {
                if (RandomUpgrade_Type == 1) 
                    if (Upgrading.upg[2,1] >= 5)
                        continue;
                    
                if (RandomUpgrade_Type == 2) 
                    if (Upgrading.upg[2,2] >= 4)
                        continue;

                if (RandomUpgrade_Type == 3) 
                    if (Upgrading.upg[2,3] >= 3)
                        continue;

                if (RandomUpgrade_Type == 4) 
                    if (Upgrading.upg[2,4] >= 2)
                        continue;

                break;
            }
            
            else if (RandomUpgrade_CategoryType == 3)
            {    
                if (RandomUpgrade_Type == 1) 
                    if (Upgrading.upg[3,1] >= 1)
                        continue;
                    
                if (RandomUpgrade_Type == 2) 
                    if (Upgrading.upg[3,2] >= 4)
                        continue;

                if (RandomUpgrade_Type == 3) 
                    if (Upgrading.upg[3,3] >= 2)
                        continue;

                if (RandomUpgrade_Type == 4) 
                    if (Upgrading.upg[3,4] >= 4)
                        continue;

                if (RandomUpgrade_Type == 5) 
                    if (Upgrading.upg[3,5] >= 4)
                        continue;

                break;
            }
            
            else if (RandomUpgrade_CategoryType == 4)
            {      
                if (RandomUpgrade_Type == 1) 
                    if (Upgrading.upg[4,1] >= 1)
                        continue;
                    
                if (RandomUpgrade_Type == 2) 
                    if (Upgrading.upg[4,2] >= 4)
                        continue;

                if (RandomUpgrade_Type == 3) 
                    if (Upgrading.upg[4,3] >= 4)
                        continue;

                if (RandomUpgrade_Type == 4) 
                    if (Upgrading.upg[4,4] >= 3)
                        continue;

                if (RandomUpgrade_Type == 5) 
                    if (Upgrading.upg[4,5] >= 3)
                        continue;

                break;
            }
        }

        if (type == 1)
        {
            UpgradeCategory1 = RandomUpgrade_CategoryType;
            UpgradeType1 = RandomUpgrade_Type;
        }

        else if (type == 2)
        {
            UpgradeCategory2 = RandomUpgrade_CategoryType;
            UpgradeType2 = RandomUpgrade_Type;
        }

        else if (type == 3)
        {
            UpgradeCategory3 = RandomUpgrade_CategoryType;
            UpgradeType3 = RandomUpgrade_Type;
        }
    }

    /// <summary>
    /// Fills all three slots, then redraws all three while any two hold the same category and type,
    /// so the offers are distinct. All of this completes before the single yield.
    /// </summary>
    static IEnumerator StartShuffle()
    {
        Shuffle(1);
        Shuffle(2);
        Shuffle(3);

        while (UpgradeCategory1 == UpgradeCategory2 && UpgradeType1 == UpgradeType2 || 
                UpgradeCategory2 == UpgradeCategory3 && UpgradeType2 == UpgradeType3 ||
                UpgradeCategory3 == UpgradeCategory1 && UpgradeType3 == UpgradeType1)
        {
            Shuffle(1);
            Shuffle(2);
            Shuffle(3);
        }
        yield return new WaitForSeconds(0.001f);
    }

    /// <summary>
    /// Performs at most one level-up per call. It subtracts the threshold, raises it, counts the
    /// level, plays the sound and rerolls the offers. After a short wait it shows the panels and
    /// stops time.
    /// </summary>
    public IEnumerator UpdateXp()
    {
        if (xpcount >= LevelThreshold && IsUpgrading == false)
        {
            IsUpgrading = true;
            // Leftover XP carries over toward the next level.
            xpcount -= LevelThreshold;
            // Integer arithmetic: at 5, 5*(25-0)/100 = 1 gives 6; at 12, 12*(25-1)/100 = 2 gives
            // 14; at 100, 100*(25-8)/100 = 17 gives 117.
            LevelThreshold += LevelThreshold * (25 - LevelThreshold / 12) / 100;
            LevelCounter++;
            SoundFXManager.instance.PlaySoundFXClip(LevelUP, transform, 0.7f);
            StartCoroutine(StartShuffle());
            // WaitForSeconds uses scaled time, so this wait has to come before timeScale is set to
            // 0 or it would never finish.
            yield return new WaitForSeconds(0.01f);
            BackgroundBlack.SetActive(true);
            // Also stalls every WaitForSeconds loop here, including regeneration and the FPS
            // readout, until timeScale is restored elsewhere.
            Time.timeScale = 0f;
            Upgrade1.SetActive(true);
            Upgrade2.SetActive(true);
            Upgrade3.SetActive(true);
            pause.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the stats panel each frame from AttackController, Upgrading and this class's
    /// statics, rounding floats to two places through decimal.Round. The orb count is shown as one
    /// more than upg[2,4].
    /// </summary>
    void StatsDisplay()
    {
        FullDisplay.SetText("Shot size: " + Shot.transform.localScale.x + "\nShot Cooldown: " + AttackController.ShotCooldown + "\n"
            + "Shot Amount: " + AttackController.ShotAmount + "\nShot Damage: " + AttackController.ShotDamage +"\n\n"
            + "Dagger Directions: " + AttackController.DaggerDirection + "\nDagger Pulses: " + AttackController.DaggerAmount
            + "\nDagger Cooldown: " + decimal.Round((decimal)AttackController.DaggerCooldown, 2) + "s\nDagger Damage: "
            + decimal.Round((decimal)AttackController.DaggerDamage, 2) + "\n\nOrb Count: "+ (Upgrading.upg[2,4] + 1)
            + "\nOrb Speed: " + decimal.Round((decimal)AttackController.OrbitSpeed, 2) + "\nOrb Size: "
            + decimal.Round((decimal)BaseAttack.transform.localScale.x, 2) + "\nOrb Damage: " + AttackController.OrbitDamage
            + "\n\nSpeed: " + decimal.Round((decimal)speed, 2) + "m/s\nRegen: " + decimal.Round((decimal)regen, 2)
            + "hp/s\nMax Health: " + maxhealth + "hp\nCrit Chance : " + decimal.Round((decimal)critchance, 2) 
            + "%\nCrit Multiplier : " + decimal.Round((decimal)critmultiplier, 2) + "x\nDefence: " + defence, 2);
        XpDisplay.SetText("Xp: " + xpcount + "/" + LevelThreshold, true);
        HpDisplay.SetText(health.ToString(), true);
        LevelDisplay.SetText(LevelCounter.ToString(), true);
        // Three-digit levels get a smaller font.
        if (LevelCounter >= 100)
            LevelDisplay.fontSize = 20f;
    }

    void CharacterMove()
    {
        float MoveX = Input.GetAxis("Horizontal"),
            MoveY = Input.GetAxis("Vertical");
        // Scaling by deltaTime makes the step frame-rate independent. A step of 1 unit or more in
        // one frame is cut to exactly 1; for example, speed 9 at 0.2 s per frame gives 1.8, which
        // becomes 1.
        Vector3 Direction = new Vector3(MoveX, MoveY, 0f) * speed * Time.deltaTime;
        if (Direction.magnitude >= 1)
            Direction.Normalize();
        // Translate moves in the object's local space by default.
        transform.Translate(Direction);
        // The camera copies the player position but is clamped to x -190.75..189.75 and y
        // -75.75..75. The player itself is not clamped here.
        Vector3 CameraPos = transform.position;
        if (CameraPos.y > 75f)
            CameraPos.y = 75f;
        if (CameraPos.y < -75.75)
            CameraPos.y = -75.75f;
        if (CameraPos.x > 189.75)
            CameraPos.x = 189.75f;
        if (CameraPos.x < -190.75)
            CameraPos.x = -190.75f;
        
        CameraPos.z = -5f;
        Camera.transform.position = CameraPos;
    }

    /// <summary>
    /// Sets each fill's x scale to its cached full width times the current fraction. For example,
    /// xpcount 3 of threshold 6 gives half width, and health 25 of 100 gives a quarter.
    /// </summary>
    void DisplayBars()
    {
        Vector3 XPBarChange = XpFill.transform.localScale;
        XPBarChange.x = ((xpcount / LevelThreshold) * XPScale.x);
        
        XpFill.transform.localScale = XPBarChange;

        Vector3 HPBarChange = HpBarfill.transform.localScale;
        HPBarChange.x = ((health / maxhealth) * HPScale.x);
        
        HpBarfill.transform.localScale = HPBarChange;
    }

    /// <summary>
    /// Flashes the victim four times between 70% and full opacity, 0.1 s per phase, 0.8 s in all.
    /// Objects without a Renderer are left unchanged.
    /// </summary>
    public static IEnumerator DamageTaken(GameObject victim)
    {
        var renderer = victim.GetComponent<Renderer>();

        if (renderer != null)
        {
            var VictimColor = renderer.material.color;

            for (int i = 1; i <= 4; ++i)
            {
                VictimColor.a = 0.7f;
                renderer.material.color = VictimColor; //transparent
                yield return new WaitForSeconds(0.1f);
                VictimColor.a = 1;
                renderer.material.color = VictimColor;
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
    /// <summary>
    /// Scatters amount copies of the xp prefab within 1.1 units of pos on each axis, at z 10. It
    /// relies on Start having set xp2, and an amount of zero or less spawns nothing.
    /// </summary>
    public static void SpawnXP(int amount, Vector3 pos)
    {
        Debug.Log("step2");
        for (int i = 1; i <= amount; i++)
        {
            float TpX = UnityEngine.Random.Range(-1.1f, 1.1f), TpY = UnityEngine.Random.Range(-1.1f, 1.1f);
            Instantiate(xp2, new Vector3(pos.x + TpX, pos.y + TpY, 10), xp2.transform.rotation);
            Debug.Log("step3");
        }

    }

    /// <summary>
    /// Adds 1 health after each tick and then waits 1/regen seconds (regen 0.2 gives one point per
    /// 5 s). It then starts itself again, so a change to regen applies from the next wait.
    /// </summary>
    public IEnumerator RegenHealth()
    {
        if (health < maxhealth)
            health += 1;
        yield return new WaitForSeconds(1f/regen);
        StartCoroutine(RegenHealth());
    }

    /// <summary>
    /// Rolls 1 to 100 and returns critmultiplier when the roll is at most critchance, otherwise 1.
    /// critchance 1 gives a 1% chance; 100 or more always crits.
    /// </summary>
    public static float crit()
    {
        if (UnityEngine.Random.Range(1,101) <= critchance)
        {
            return critmultiplier;
        }

        return 1f;
    }

    /// <summary>
    /// Defence is a flat reduction per hit: dmg 10 with defence 3 removes 7 health.
    /// </summary>
    public static void TakeDamage(float dmg)
    {
        health -= dmg - defence;
    }

    /// <summary>
    /// Updates the FPS readout every 0.1 s from the unscaled last-frame time. Because the wait uses
    /// scaled time, the readout stops while timeScale is 0.
    /// </summary>
    private IEnumerator FPS()
    {
        while(true)
        {
            count = (1f /  Time.unscaledDeltaTime);
            FPSDisplay.SetText(decimal.Round((decimal)count, 0) + " fps", true);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
