/*
 * Builds the map once at start: walls around the play area, one hidden egg, then barrels, stones,
 * apples, mushrooms and grass on random integer cells. After that it adds one extra barrel every
 * 20 seconds. Placement shares the static Decorations grid, where 1 marks an occupied cell. Most
 * placements reroll until they land on an unflagged cell, and the barrel, stone, apple, mushroom
 * and grass generators flag the cells they use. Because of this, the call order in Start decides
 * which objects get first claim on cells. RotateObj gives many objects a random horizontal mirror.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NdMapGenerator : MonoBehaviour
{
    public GameObject mushroom1,
                        mushroom2,
                        mushroom3,
                        stone1,
                        stone2,
                        stone3,
                        stone4,
                        grass1,
                        grass2,
                        grass3,
                        grass4,
                        smallgrass1,
                        smallgrass2,
                        smallgrass3,
                        leaf1,
                        leaf2,
                        wall,
                        verticalwall,
                        player,
                        barrel,
                        barrel2,
                        apple,
                        egg1;

    /// <summary>
    /// Occupancy grid indexed by world coordinate plus Dec_Eq. With 1000, it covers -1000..1004,
    /// far wider than the -200..199 by -80..79 area the placements draw from. 0 means free and 1
    /// means taken.
    /// </summary>
    public static int[,] Decorations = new int [2005, 2005];
    public static int Dec_Eq = 1000;

    /// <summary>
    /// Previous mushroom iteration's random cell, read by the cluster branch of MushroomGenerate.
    /// </summary>
    public int LastX,
                LastY;
    /// <summary>
    /// Most recently spawned object, kept so RotateObj can be applied to it.
    /// </summary>
    GameObject Ist;

    void Start()
    {
        RotateObj(player);

        // Order matters, because each generator avoids cells flagged by those before it.
        WallGenerate();
        EasterEggs();
        BarrelGenerate();
	    StoneGenerate();
        AppleGenerate();
        MushroomGenerate();
        GrassGenerate();
        StartCoroutine(Regenerate());
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void EasterEggs()
    {
        Debug.Log("EggsPlaced");
        int xx = UnityEngine.Random.Range(-200, 200),
            yy = UnityEngine.Random.Range(-80, 80);
        // Rerolls while the cell is flagged or x lies strictly between -150 and 150, so the egg
        // lands at x -200..-150 or 150..199. Its cell is not flagged.
        while(Decorations[xx + Dec_Eq, yy + Dec_Eq] == 1 || xx < 150 && xx > -150)
        {
            xx = UnityEngine.Random.Range(-200, 200);
            yy = UnityEngine.Random.Range(-80, 80);
        }
        Instantiate(egg1, new Vector3(xx, yy, 10), transform.rotation);
    }

    private void AppleGenerate()
    {
        Debug.Log("ApplesPlaced");
        // The inclusive bound gives 21 apples.
        for (int i = 0; i <= 20; i++)
        {
            int xxx = UnityEngine.Random.Range(-200, 200),
                yyy = UnityEngine.Random.Range(-80, 80);

            while(Decorations[xxx + Dec_Eq, yyy + Dec_Eq] == 1)
            {
                xxx = UnityEngine.Random.Range(-200, 200);
                yyy = UnityEngine.Random.Range(-80, 80);
            }
            Ist = Instantiate(apple, new Vector3(xxx, yyy, -0.5f), transform.rotation);
            RotateObj(Ist);
            Decorations[xxx + Dec_Eq, yyy + Dec_Eq] = 1;
        }
    }

    void WallGenerate()
    {
        Debug.Log("WallsPlaced");
        // Wall pieces are placed every 4.3 units from x = -201, 94 per row, along y = 80.5 and y =
        // -82.5. The vertical pieces below are 0.5 apart on x = 201 and x = -202. None of them are
        // recorded in Decorations.
        for (float i = -201; i < 201f; i += 4.3f)
        {
            Instantiate(wall, new Vector3(i, 80.5f, -0.5f), transform.rotation);
            Instantiate(wall, new Vector3(i, -82.5f, -0.5f), transform.rotation);
        }
        
        for (float u = -81; u < 81f; u += 0.5f)
        {
            Instantiate(verticalwall, new Vector3(201f, u, -0.5f), transform.rotation);
            Instantiate(verticalwall, new Vector3(-202f, u, -0.5f), transform.rotation);
        }
    }

    void RotateObj(GameObject obj)
    {
        // Range(1, 3) yields 1 or 2, so about half the objects get their x scale negated, which
        // mirrors them rather than rotating them.
        int RandomRotate = UnityEngine.Random.Range(1,3);
        Vector3 Rotater = obj.transform.localScale;
        if (RandomRotate == 1)
        {
            Rotater.x = -Rotater.x;
        }
        obj.transform.localScale = Rotater;
    }
    void BarrelGenerate()
    {
        Debug.Log("BarrelsPlaced");
        // Places 71 barrels. zz 1..10 (10%) selects barrel2, and 11..100 selects the plain barrel.
        for (int i = 0; i <= 70; i++)
        {
            int xx = UnityEngine.Random.Range(-200, 200),
                yy = UnityEngine.Random.Range(-80, 80),
                zz = UnityEngine.Random.Range(1, 101);

            while(Decorations[xx + Dec_Eq, yy + Dec_Eq] == 1)
            {
                xx = UnityEngine.Random.Range(-200, 200);
                yy = UnityEngine.Random.Range(-80, 80);
            }
            if (zz <= 10)
            {
                Ist = Instantiate(barrel2, new Vector3(xx, yy, -0.5f), transform.rotation);
            }
            else if (zz <= 100)
            {
                Ist = Instantiate(barrel, new Vector3(xx, yy, -0.5f), transform.rotation);
            }
            RotateObj(Ist);
            // Flags the barrel cell plus its four orthogonal neighbours, so later objects keep off
            // them.
            Decorations[xx + Dec_Eq, yy + Dec_Eq] = 1;
            Decorations[xx + 1 + Dec_Eq, yy + Dec_Eq] = 1;
            Decorations[xx - 1 + Dec_Eq, yy + Dec_Eq] = 1;
            Decorations[xx + Dec_Eq, yy - 1 + Dec_Eq] = 1;
            Decorations[xx + Dec_Eq, yy + 1 + Dec_Eq] = 1;
        }
    }

    /// <summary>
    /// Adds one barrel on a free cell, then waits 20 s of scaled time and starts itself again, so
    /// spawning pauses while timeScale is 0. It does not flag the cells it uses.
    /// </summary>
    IEnumerator Regenerate()
    {
        int n = UnityEngine.Random.Range(-200, 200),
            m = UnityEngine.Random.Range(-80, 80),
            k = UnityEngine.Random.Range(1, 101);

        while(Decorations[n + Dec_Eq, m + Dec_Eq] == 1)
        {
            n = UnityEngine.Random.Range(-200, 200);
            m = UnityEngine.Random.Range(-80, 80);
        }
        if (k <= 10)
        {
            Ist = Instantiate(barrel2, new Vector3(n, m, -0.5f), transform.rotation);
        }
        else if (k <= 100)
        {
            Ist = Instantiate(barrel, new Vector3(n, m, -0.5f), transform.rotation);
        }
        RotateObj(Ist);

        yield return new WaitForSeconds(20);
        StartCoroutine(Regenerate());
    }

    void MushroomGenerate()
    {
        Debug.Log("ShroomsPlaced");
        // Places 211 mushrooms. z 1..60 gives mushroom1, 61..90 gives mushroom2 and 91..100 gives
        // mushroom3.
        for (int i = 0; i <= 210; i++)
        {
            int z = UnityEngine.Random.Range(1, 101);
            int x = UnityEngine.Random.Range(-200, 200),
                y = UnityEngine.Random.Range(-80, 80);

            while(Decorations[x + Dec_Eq, y + Dec_Eq] == 1)
            {
                x = UnityEngine.Random.Range(-200, 200);
                y = UnityEngine.Random.Range(-80, 80);
            }
            // Range(1, 40) gives 1..39, so about 10 in 39 iterations take the cluster branch,
            // which places next to the previous random cell instead of at x, y.
            if (UnityEngine.Random.Range(1, 40) <= 10)
            {
                // Int Range(1, 2) returns only 1, so the cluster cell is always LastX+1, LastY+1
                // and every retry tests that same cell. If it is flagged, helpwhile reaches 0 and
                // this iteration places nothing.
                int Rand1 = UnityEngine.Random.Range(1, 2),
                    Rand2 = UnityEngine.Random.Range(1, 2);
                int helpwhile = 10;

                while(Decorations[LastX + Rand1 + Dec_Eq, LastY + Rand2 + Dec_Eq] == 1)
                {
                    Rand1 = UnityEngine.Random.Range(1, 2);
                    Rand2 = UnityEngine.Random.Range(1, 2);
                    helpwhile--;
                    if (helpwhile == 0)
                        break;
                }
                if (helpwhile != 0)
                {
                    if (z <= 60)
                    {
                        Ist = Instantiate(mushroom1, new Vector3(LastX + Rand1, LastY + Rand2, 10), transform.rotation);
                    }
                    else if (z <= 90)
                    {
                        Ist = Instantiate(mushroom2, new Vector3(LastX + Rand1, LastY + Rand2, 10), transform.rotation);
                    }
                    else if (z <= 100)
                    {
                        Ist = Instantiate(mushroom3, new Vector3(LastX + Rand1, LastY + Rand2, 10), transform.rotation);
                    }
                    RotateObj(Ist);
                    Decorations[LastX + Rand1 + Dec_Eq, LastY + Rand2 + Dec_Eq] = 1;
                }
            }
            else
            {
                if (z <= 60)
                {
                    Ist = Instantiate(mushroom1, new Vector3(x, y, 10), transform.rotation);
                }
                else if (z <= 90)
                {
                    Ist = Instantiate(mushroom2, new Vector3(x, y, 10), transform.rotation);
                }
                else if (z <= 100)
                {
                    Ist = Instantiate(mushroom3, new Vector3(x, y, 10), transform.rotation);
                }
                RotateObj(Ist);
                Decorations[x + Dec_Eq, y + Dec_Eq] = 1;
            }
            // Stores this iteration's random cell even when the cluster branch did not use it. On
            // the first pass, LastX and LastY hold their serialized values.
            LastX = x;
            LastY = y;
        }
    }

    void StoneGenerate()
    {
        Debug.Log("StonesPlaced");
        // Places 181 stones, split 30/30/30/10 among stone1..stone4. stone2 sits at z 10 and the
        // others at -0.5.
        for (int i = 0; i <= 180; i++)
        {
            int r = UnityEngine.Random.Range(1, 101);
            int x = UnityEngine.Random.Range(-200, 200),
                y = UnityEngine.Random.Range(-80, 80);

            while(Decorations[x + Dec_Eq, y + Dec_Eq] == 1)
            {
                x = UnityEngine.Random.Range(-200, 200);
                y = UnityEngine.Random.Range(-80, 80);
            }
            if (r <= 30)
            {
                Ist = Instantiate(stone1, new Vector3(x, y, -0.5f), transform.rotation);
            }
            else if (r <= 60)
            {
                Ist = Instantiate(stone2, new Vector3(x, y, 10), transform.rotation);
            }
            else if (r <= 90)
            {
                Ist = Instantiate(stone3, new Vector3(x, y, -0.5f), transform.rotation);
            }
            else if (r <= 100)
            {
                Ist = Instantiate(stone4, new Vector3(x, y, -0.5f), transform.rotation);
            }
            Decorations[x + Dec_Eq, y + Dec_Eq] = 1;
            // Only stone2 also flags its four neighbours.
            if ((r > 30) && (r <= 60))
            {
                Decorations[x + 1 + Dec_Eq, y + Dec_Eq] = 1;
                Decorations[x - 1 + Dec_Eq, y + Dec_Eq] = 1;
                Decorations[x + Dec_Eq, y - 1 + Dec_Eq] = 1;
                Decorations[x + Dec_Eq, y + 1 + Dec_Eq] = 1;
            }
        }
    }

    void GrassGenerate()
    {
        Debug.Log("GrassAndLeavesPlaced");
        // Places 2201 pieces. r 1..98 splits into seven 14-point bands for the grass kinds, r 99
        // gives leaf1 and r 100 gives leaf2. The area has 400 by 160 = 64000 cells, so free cells
        // remain plentiful.
        for (int i = 0; i <= 2200; i++)
        {
            int r = UnityEngine.Random.Range(1, 101);
            int x = UnityEngine.Random.Range(-200, 200),
                y = UnityEngine.Random.Range(-80, 80);

            while(Decorations[x + Dec_Eq, y + Dec_Eq] == 1)
            {
                x = UnityEngine.Random.Range(-200, 200);
                y = UnityEngine.Random.Range(-80, 80);
            }

            if (r <= 14)
            {
                Ist = Instantiate(grass1, new Vector3(x, y, 10), transform.rotation);
            }
            else if (r <= 28)
            {
                Ist = Instantiate(grass2, new Vector3(x, y, 10), transform.rotation);
            }
            else if (r <= 42)
            {
                Ist = Instantiate(grass3, new Vector3(x, y, 10), transform.rotation);
            }
            else if (r <= 56)
            {
                Ist = Instantiate(grass4, new Vector3(x, y, 10), transform.rotation);
            }
            else if (r <= 70)
            {
                Ist = Instantiate(smallgrass1, new Vector3(x, y, 10), transform.rotation);
            }
            else if (r <= 84)
            {
                Ist = Instantiate(smallgrass2, new Vector3(x, y, 10), transform.rotation);
            }
            else if (r <= 98)
            {
                Ist = Instantiate(smallgrass3, new Vector3(x, y, 10), transform.rotation);
            }
            else if (r <= 99)
            {
                Ist = Instantiate(leaf1, new Vector3(x, y, 10), transform.rotation);
            }
            else if (r <= 100)
            {
                Ist = Instantiate(leaf2, new Vector3(x, y, 10), transform.rotation);
            }
            RotateObj(Ist);
            Decorations[x + Dec_Eq, y + Dec_Eq] = 1;
        }
    }
}
