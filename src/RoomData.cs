using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RoomData {

   public string m_roomName = string.Empty;
   public int m_saveVersion = 2;
   public bool m_isSandMode = false;
   public List<ObjectType> m_objects = new List<ObjectType>();
   public List<int> m_weaponsLevels = new List<int>();

   /// <summary>
   /// Requires at least UpgradesGUI.WEAPONS entries in the array, otherwise indexing throws; the
   /// list is cleared first so repeated calls never append duplicates.
   /// </summary>
   public void SetupUpgrades(int[] upgrades){
       m_weaponsLevels.Clear();
       for(int counter = 0; counter < UpgradesGUI.WEAPONS; counter++){
           m_weaponsLevels.Add(upgrades[counter]);
       }
   }
}
