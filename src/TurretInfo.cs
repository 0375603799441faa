/*
 * Shows the stat panel for one turret upgrade, using turret data parsed once from the
 * TurretsConfig text resource. FirstInit fills a table indexed by turret ID and hides the panel.
 * Init later reads that table for the chosen BaseUpgrade, fills the rows, stripes them and colors
 * the requirement box by player rank. The chosen upgrade is kept so that BuyThisTurret can pass it
 * to the menu controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;
using System.IO;

/// <summary>
/// This class is used to read the TurretsConfig file with data about turrets
/// which are shown for each turret upgrade
/// </summary>
public class TurretInfo : MonoBehaviour
{
    [SerializeField]
    private MainMenuController mainMenuController;
    private BaseUpgrade turret;
    [SerializeField]
    private Text type, HPData, damageData, ASData, ARData;
    [SerializeField]
    private GameObject UpgradeInfo;    //will change the color to the green. If not enough rank red
    [SerializeField]
    private Text UpgradeInfoText;    // You must reach lvl k to upgrade
    [SerializeField]
    private Image image;
    [SerializeField]
    private GameObject infoParent;
    /// <summary>
    /// Indexed by the ID in the first config column, so IDs must be 0 to 78; IDs not listed stay
    /// null.
    /// </summary>
    BaseUnit[] turrets = new BaseUnit[79];



    //reading once from csv file
    public void FirstInit()
    {
        TextAsset asset = Resources.Load("TurretsConfig") as TextAsset;
        StreamReader reader = new StreamReader(new MemoryStream(asset.bytes));
        string line;
        // Each line is colon-separated: ID, name, HP, damage, attack speed and range, then the
        // type in column 7 and the required level in column 9; columns 6 and 8 are not read.
        while ((line = reader.ReadLine()) != null)
        {
            string[] fields = line.Split(':');
            BaseUnit currentUnit = new BaseUnit();
            currentUnit.name = fields[1];
            // Floats use the invariant culture, so decimals must use a dot whatever the device
            // locale.
            currentUnit.unitHP = float.Parse(fields[2], CultureInfo.InvariantCulture);
            currentUnit.damage = float.Parse(fields[3], CultureInfo.InvariantCulture);
            currentUnit.attackSpeed = float.Parse(fields[4], CultureInfo.InvariantCulture);
            currentUnit.fireDistance = float.Parse(fields[5], CultureInfo.InvariantCulture);
            currentUnit.type = fields[7];
            currentUnit.levelToGet = int.Parse(fields[9]);
            turrets[int.Parse(fields[0])] = currentUnit;
        }
        reader.Close();
        // The panel starts hidden after loading, and Init shows it again.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Init(BaseUpgrade _turret)
    {
        turret = _turret;
        int id = _turret.turretID;
        image.sprite = _turret.activeSprite;
        BaseUnit that = turrets[id];
        type.text = LocalizationManager.instance.GetLocalizedValue(that.type);
        // All four rows are shown again first, because an earlier call may have hidden some.
        HPData.transform.parent.gameObject.SetActive(true);
        ASData.transform.parent.gameObject.SetActive(true);
        ARData.transform.parent.gameObject.SetActive(true);
        damageData.transform.parent.gameObject.SetActive(true);
        // IDs ending in 0 are base turrets and show totals from GetBase; other IDs are upgrades
        // and show increments.
        if (id % 10 == 0)                       //checking for the base turrets stats
        {
            BaseUnit mybase = GetBase(id);
            HPData.text = "" + mybase.unitHP;
            ASData.text = "" + mybase.attackSpeed;
            ARData.text = "" + mybase.fireDistance;
            damageData.text = "" + mybase.damage;
        }
        else                    //for all other turrets
        {
            HPData.text = "+" + that.unitHP;
            // A zero increment hides its row, so an upgrade that adds only damage leaves just the
            // damage row visible.
            if (that.unitHP == 0)
                HPData.transform.parent.gameObject.SetActive(false);
            damageData.text = "+" + that.damage;
            if (that.damage == 0)
                damageData.transform.parent.gameObject.SetActive(false);
            ASData.text = "+" + that.attackSpeed;
            if (that.attackSpeed == 0)
                ASData.transform.parent.gameObject.SetActive(false);
            if (that.type == "psycho")
            {
                // For psycho turrets, damage and attack speed are percentage bonuses.
                damageData.text += "%";
                ASData.text += "%";
            }
            ARData.text = "+" + that.fireDistance;
            if (that.fireDistance == 0)
                ARData.transform.parent.gameObject.SetActive(false);
        }
        UpgradeInfoText.text = string.Format(LocalizationManager.instance.GetLocalizedValue("upgradeLevelText"), that.levelToGet);

        gameObject.SetActive(true);
        Color color1 = new Color(1, 1, 1, 1);
        Color color2 = new Color(0.8f, 0.8f, 0.8f, 0.8f);
        // Only active rows are counted, so hidden rows don't break the alternation; the first
        // visible row gets the dimmer color, and afterwards the first child is set to green.
        bool lightRow = false;
        foreach (Transform child in infoParent.transform)
        {
            if (child.gameObject.activeInHierarchy == true)
            {
                child.GetComponent<Image>().color = (lightRow) ? color1 : color2;
                lightRow = !lightRow;
            }
        }
        infoParent.transform.GetChild(0).GetComponent<Image>().color = Color.green;
        // Uses rank + 1: at rank 4, a required level of 5 shows green and 6 shows orange.
        if (PlayerController.Instance.localPlayer.rank + 1 >= that.levelToGet)
            UpgradeInfo.GetComponent<Image>().color = new Color(0.1f, 0.6f, 0.1f, 1);
        else
            UpgradeInfo.GetComponent<Image>().color = new Color(1f, 0.3f, 0f, 1);
    }

    private BaseUnit GetBase(int id)
    {
        BaseUnit result = new BaseUnit();
        // Sums the researched entries of the ID's group; for ID 30 the loop checks indices 30 to
        // 38 and adds them with BaseUnit's + operator.
        for (int i = (id / 10) * 10; i < (id / 10) * 10 + 9; ++i)
        {
            if (PlayerController.Instance.turretIsResearched[i])
            {
                result += turrets[i];
            }
        }
        return result;
    }


    /// <summary>
    /// inovoke the purchase from here
    /// </summary>
    public void BuyThisTurret()
    {
        mainMenuController.PlayerPressedUpgradeTurretButton(turret);
    }

    public void PlayClick()
    {
        SoundControl.Instance.PlayUISounds(SoundsType.BaseClick);
    }
}
