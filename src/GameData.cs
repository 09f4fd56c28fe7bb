/*
 * Holds the player's saved state as one [System.Serializable] object: the two currencies, tutorial
 * and unlock flags, equipped skin and hat, flight and damage records, placed objects per mode,
 * upgrade levels and achievement flags. Every list and array has a field initializer, so a newly
 * constructed instance starts with empty lists and all-false or zero arrays rather than nulls.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameData {
    public int m_euros;
    /// <summary>
    /// A fresh instance starts with PlayerMoney.START_DOLLARS rather than zero; m_euros starts at
    /// zero.
    /// </summary>
    public int m_dollars = PlayerMoney.START_DOLLARS;
    public int m_version = 550;
    public int m_damageRecord;
    public bool m_cartoonShown;
    public int m_tutorialProgress;
    public bool m_sandboxOpened;
    public bool m_sandboxAvaible;
    public bool m_desertAvaible;
    /// <summary>
    /// This is the only flag here that defaults to true.
    /// </summary>
    public bool m_desertFirstStart = true;
    public int m_currentSkin;
    public int m_currentHat;

    public float m_topRecord;
    public float m_leftRecord;
    public float m_rightRecord;
    public int m_clockwiseRecord;
    public int m_counterClockwiseRecord;
    public float m_distanceTraveledRecord;
    public float m_maxSpeedRecord;
    public float m_flightTimeRecord;

    public bool m_mobileFullVersionBought;
    public bool m_testBool123;

    public bool m_viralShown;

    /// <summary>
    /// Per-weapon arrays are sized for the UpgradesGUI.WEAPONS weapon types, as many as the levels
    /// that RoomData.SetupUpgrades copies.
    /// </summary>
    public bool[] m_openedWeaponsStory = new bool[UpgradesGUI.WEAPONS];
    /// <summary>
    /// Indexed the same way as m_openedWeaponsStory, one slot per weapon type.
    /// </summary>
    public int[] m_fatalitiesCount = new int[UpgradesGUI.WEAPONS];

    public int m_damageRecordStory;
    public int m_damageRecordSandbox;

    /// <summary>
    /// The three object lists are kept separately, so data saved in one list does not appear in the
    /// others.
    /// </summary>
    public List<ObjectType> m_objects = new List<ObjectType>();
    public List<ObjectType> m_objectsSandbox = new List<ObjectType>();
    public List<ObjectType> m_objectsDestroer = new List<ObjectType>();

    public List<int> m_upgrades = new List<int>();
    public List<int> m_openSkins = new List<int>();
    public List<int> m_openHats = new List<int>();

    /// <summary>
    /// The length is fixed here, while the Steam array below takes its length from
    /// GameSave.TOTAL_STEAM_ACHIEVEMENTS.
    /// </summary>
    public bool[] m_completedAchievements = new bool[132];
    public bool[] m_completedSteamAchievements = new bool[GameSave.TOTAL_STEAM_ACHIEVEMENTS];
}
