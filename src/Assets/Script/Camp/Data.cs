/*
 * Holds campaign progress and upgrade levels across scene loads. It loads them from gameData.json
 * in the persistent data path on Start and writes them back when SaveInJson is called. A private
 * serializable mirror class carries the values through JsonUtility. A zero read from the file
 * counts as an unset field, so counters that must start at one fall back to 1.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Data : MonoBehaviour
{
    /// <summary>
    /// NonSerialized keeps these out of the Inspector and scene data, so their values come only
    /// from the file or the defaults below.
    /// </summary>
    [System.NonSerialized] public int waveLevel;
    [System.NonSerialized] public int waveStage;
    [System.NonSerialized] public int gold;
    [System.NonSerialized] public int sorcererDamageLv;
    [System.NonSerialized] public int sorcererAttackSpeedLv;
    [System.NonSerialized] public int lifeBaseLv;
    [System.NonSerialized] public int nbSorcerer;

    [System.NonSerialized] public int iaType01Lv;
    [System.NonSerialized] public int lightningChainLv;


    [System.NonSerialized] public List<Turret> turretList;

    public enum AttackType
    {
        fireBolt, 
        lightningChain
    }

    /// <summary>
    /// Serializable so JsonUtility can write turret entries inside the saved list; a new Turret
    /// takes the first enum value, fireBolt.
    /// </summary>
    [System.Serializable]
    public class Turret
    {
        public AttackType attackType;
    }

    [System.Serializable]
    private class GameData
    {
        public int waveLevel;
        public int waveStage;
        public int gold;
        public int lifeBaseLv;
        public int sorcererDamageLv;
        public int sorcererAttackSpeedLv;
        public int nbSorcerer;

        public int iaType01Lv;
        public int lightningChainLv;

        public List<Turret> turretList;
    }

    void Start()
    {
        // When more than one Data exists, this object destroys itself; otherwise it is kept
        // through scene loads.
        if(FindObjectsOfType<Data>().Length > 1)
        {
            Destroy(gameObject);
        }

        else 
        {
            DontDestroyOnLoad(gameObject);
        }

        string path = Path.Combine(Application.persistentDataPath, "gameData.json");

        if (File.Exists(path))
        {
            string jsonData = File.ReadAllText(path);

            GameData data = JsonUtility.FromJson<GameData>(jsonData);

            // JsonUtility leaves fields missing from the file at 0, so 0 maps to the defaults; the
            // ternaries on gold and the levels return 0 either way.
            waveLevel               = data.waveLevel != 0               ? data.waveLevel : 1;
            waveStage               = data.waveStage != 0               ? data.waveStage : 1;
            gold                    = data.gold != 0                    ? data.gold : 0;
            sorcererDamageLv        = data.sorcererDamageLv != 0        ? data.sorcererDamageLv : 0;
            sorcererAttackSpeedLv   = data.sorcererAttackSpeedLv != 0   ? data.sorcererAttackSpeedLv : 0;
            lifeBaseLv              = data.lifeBaseLv != 0              ? data.lifeBaseLv : 0;
            nbSorcerer              = data.nbSorcerer != 0              ? data.nbSorcerer : 1;

            iaType01Lv              = data.iaType01Lv != 0              ? data.iaType01Lv : 0;
            lightningChainLv              = data.lightningChainLv != 0              ? data.lightningChainLv : 0;

            turretList              = new List<Turret>();
            // A missing or empty saved list is rebuilt with one default turret per sorcerer, so
            // nbSorcerer 3 yields three fireBolt turrets. A non-empty saved list is kept as it is,
            // whatever its length.
            if (data.turretList != null && data.turretList.Count > 0)
            {
                turretList = data.turretList; 
            }
            else
            {
                for (int i = 0; i < nbSorcerer; i++)
                {
                    turretList.Add(new Turret());
                }
            }
        }
        else
        {
            waveLevel = 1;
            waveStage = 1; 
            gold = 0;
            nbSorcerer = 1;
            sorcererDamageLv = 0;
            sorcererAttackSpeedLv = 0;
            lifeBaseLv = 0;

            iaType01Lv = 0;
            lightningChainLv = 0;

            turretList = new List<Turret>();

            for (int i = 0; i < nbSorcerer; i++)
            {
                turretList.Add(new Turret());
            }
        }
    }

    public void SaveInJson()
    {
        GameData data = new GameData
        {
            waveLevel               = this.waveLevel,
            waveStage               = this.waveStage,
            gold                    = this.gold,
            lifeBaseLv              = this.lifeBaseLv,
            sorcererDamageLv        = this.sorcererDamageLv,
            sorcererAttackSpeedLv   = this.sorcererAttackSpeedLv,
            nbSorcerer              = this.nbSorcerer,
            iaType01Lv              = this.iaType01Lv,
            lightningChainLv        = this.lightningChainLv,

            turretList              = this.turretList
        };

        // The file is overwritten whole, and the GameData holds the live turret list itself rather
        // than a separate list.
        string jsonData = JsonUtility.ToJson(data);

        string path = Path.Combine(Application.persistentDataPath, "gameData.json");

        File.WriteAllText(path, jsonData);
    }
}
