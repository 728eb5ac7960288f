/*
 * Keeps the attack icon bar in step with upgrades. Each frame it sums rows of Upgrading.upg into
 * levels for orb, dagger and shot and writes them to the text fields. When the dagger or shot
 * total first reaches 1, it shows that icon in the next slot to the right of the orb icon.
 */
using UnityEngine;
using TMPro;

public class IconManager : MonoBehaviour
{
    /// <summary>
    /// Next free slot. The orb icon holds slot 0, so the first icon shown goes 120 units to its
    /// right and the second 240.
    /// </summary>
    public int AttackNumber = 1;
    
    public static GameObject OrbIcon;
    public static GameObject DaggerIcon;
    public static GameObject ShotIcon;

    public TMP_Text OrbText;
    public TMP_Text DaggerText;
    public TMP_Text ShotText;

    /// <summary>
    /// GameObject.Find skips inactive objects, so each icon is found while still active and hidden
    /// only afterwards.
    /// </summary>
    void Start()
    {
        OrbIcon = GameObject.Find("OrbIcon");
        DaggerIcon = GameObject.Find("DaggerIcon");
        DaggerIcon.SetActive(false);
        ShotIcon = GameObject.Find("ShotIcon");
        ShotIcon.SetActive(false);
    }

    // Update is called once per frame
    public void Update()
    {
        SetDisplayIcons();
    }

    public void LoadIcon(GameObject icon){
        Vector3 pos = OrbIcon.transform.position;
        pos.x = pos.x + 120 * AttackNumber;
        icon.transform.position = pos;
        icon.SetActive(true);
        AttackNumber++;
        
    }

    public void SetDisplayIcons(){
        // The +1 counts the orb attack owned from the start, so with upg[2,1] to upg[2,4] all 0 it
        // shows 1.
        int orb = Upgrading.upg[2,1] + Upgrading.upg[2,2] + Upgrading.upg[2,3] + Upgrading.upg[2,4] + 1;
        int dagger = Upgrading.upg[3,1] + Upgrading.upg[3,2] + Upgrading.upg[3,3] + Upgrading.upg[3,4] + Upgrading.upg[3,5];
        int shot = Upgrading.upg[4,1] + Upgrading.upg[4,2] + Upgrading.upg[4,3] + Upgrading.upg[4,4] + Upgrading.upg[4,5]; 
        // The activeSelf check keeps LoadIcon from running again on later frames while the count
        // stays at 1.
        if (dagger == 1 && DaggerIcon.activeSelf == false){
            LoadIcon(DaggerIcon);
        }
        if (shot == 1 && ShotIcon.activeSelf == false){
            LoadIcon(ShotIcon);
        }
        OrbText.SetText(orb.ToString());
        DaggerText.SetText(dagger.ToString());
        DaggerText.SetText(dagger.ToString());
        ShotText.SetText(shot.ToString());
    }
}
