/*
 * Saves the player's progress from the GameData singleton to a binary file under
 * Application.persistentDataPath, and restores it at start-up. GameData.Awake calls Init, which
 * reads the file and copies each saved value back into GameData. If the file is absent or fails to
 * deserialize, it uses fixed defaults instead. Save takes a snapshot of GameData into a
 * SaveDataPlayers object and writes it with BinaryFormatter; it runs each time the application
 * loses focus. SaveDataPlayers is the shape of the file on disk, so a field added to it must be
 * filled in Save and copied back in Load.
 */
#region Using Directives

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Assets.MainScripts.Data;
using UnityEngine;

#endregion

namespace Assets.MainScripts.Data
{
    public class SaveDataContainer : MonoBehaviour
    {
        /// <summary>
        /// The constant is appended directly to persistentDataPath, so its leading slash serves as
        /// the path separator.
        /// </summary>
        private const string SavePath = "/WOWCasino_v_0_1.dat";

        /// <summary>
        /// Editor context-menu entry that wipes every PlayerPrefs key and the save file, so the
        /// next Load takes the defaults path.
        /// </summary>
        [ContextMenu("Clear")]
        public void ClearData()
        {
            PlayerPrefs.DeleteAll();
            File.Delete(Application.persistentDataPath + SavePath);
        }

        public void Init()
        {
            Load();
        }

        public void Save()
        {
            // Returning here happens before File.Create, so an earlier save file is left untouched
            // while no GameData exists.
            if (Singleton<GameData>.Instance == null)
            {
                return;
            }

            // File.Create truncates any existing save, so each call writes a full snapshot rather
            // than appending.
            using (FileStream file = File.Create(Application.persistentDataPath + SavePath))
            {
                BinaryFormatter bf = new BinaryFormatter();

                Debug.Log("<b>File saved at: </b>" + Application.persistentDataPath + SavePath);

                SaveDataPlayers save = new SaveDataPlayers(Singleton<GameData>.Instance.Gold, Singleton<GameData>.Instance.Exp, Singleton<GameData>.Instance.Pts,
                    Singleton<GameData>.Instance.Name, Singleton<GameData>.Instance.LastName, Singleton<GameData>.Instance.CurrentLvl, Singleton<GameData>.Instance.CurrentVip,
                    Singleton<GameData>.Instance.UsedAvatarId, Singleton<GameData>.Instance.BonusTimer, Singleton<GameData>.Instance.WheelTimer);

                // Achievements are stored as they are, so their element type must itself be
                // serializable.
                save.Achivs = Singleton<GameData>.Instance.AchievemntsData.Achievements.ToList();

                // Avatars keep only their cost and bought flag, in array order; Load matches them
                // back by index.
                save.Avatars = Singleton<GameData>.Instance.AvatarsData.Avatars.Select(t => new AvatarsData.AvatarsSavePlayer(t.Cost, t.IsBought)).ToList();

                bf.Serialize(file, save);
            }
        }

        /// <summary>
        /// This method is static, so it reaches game state only through
        /// Singleton&lt;GameData&gt;.Instance; it runs from GameData.Awake after base.Awake.
        /// </summary>
        private static void Load()
        {
            if (File.Exists(Application.persistentDataPath + SavePath))
            {
                Debug.Log("<b>Load File:</b> " + Application.persistentDataPath + SavePath);
                using (FileStream file = File.Open(Application.persistentDataPath + SavePath, FileMode.Open))
                {
                    BinaryFormatter bf = new BinaryFormatter();

                    SaveDataPlayers data;

                    // Only SerializationException is caught. A corrupt or incompatible file then
                    // resets progress to the defaults, while other exceptions propagate.
                    try
                    {
                        data = (SaveDataPlayers)bf.Deserialize(file);
                    }

                    catch (SerializationException e)
                    {
                        Debug.Log(e.Message);
                        LoadDefault();

                        return;
                    }

                    // Gold, Exp, Pts and UsedAvatarId are set through their properties, so each
                    // raises its change event. At this point GameData has not yet subscribed
                    // LevelUp or VipUp.
                    Singleton<GameData>.Instance.Gold = data.Gold;
                    Singleton<GameData>.Instance.Exp = data.Exp;
                    Singleton<GameData>.Instance.Pts = data.Pts;
                    Singleton<GameData>.Instance.Name = data.Name;
                    Singleton<GameData>.Instance.LastName = data.LastName;
                    Singleton<GameData>.Instance.CurrentLvl = data.Lvl;
                    Singleton<GameData>.Instance.CurrentVip = data.VipLvl;
                    Singleton<GameData>.Instance.UsedAvatarId = data.UsedAvatarId;
                    Singleton<GameData>.Instance.BonusTimer = data.BonusTimer;
                    Singleton<GameData>.Instance.WheelTimer = data.WheelTimer;

                    // Copies only as many avatars as both sides hold. With 5 in the asset and 3
                    // saved, entries 0 to 2 are restored and entries 3 and 4 keep their asset
                    // values.
                    for (int i = 0; i < Singleton<GameData>.Instance.AvatarsData.Avatars.Length && i < data.Avatars.Count; i++)
                    {
                        Singleton<GameData>.Instance.AvatarsData.Avatars[i].Cost = data.Avatars[i].Cost;
                        Singleton<GameData>.Instance.AvatarsData.Avatars[i].IsBought = data.Avatars[i].IsBought;
                    }

                    // Replaces the whole achievements array with the saved list instead of merging
                    // entry by entry.
                    Singleton<GameData>.Instance.AchievemntsData.Achievements = data.Achivs.ToArray();

                }
            }
            else
            {
                LoadDefault();
            }
        }

        /// <summary>
        /// Leaves the timers, avatars and achievements at whatever values GameData already holds.
        /// CurrentVip -1 means no tier, which GetChips and the unlock tests treat as tier-less.
        /// </summary>
        private static void LoadDefault()
        {
            Debug.Log("LOAD DEFAULT");
            Singleton<GameData>.Instance.Gold = 500000;
            Singleton<GameData>.Instance.Exp = 0;
            Singleton<GameData>.Instance.Pts = 0;
            Singleton<GameData>.Instance.Name = "Noname";
            Singleton<GameData>.Instance.LastName = "Noname";
            Singleton<GameData>.Instance.CurrentLvl = 0;
            Singleton<GameData>.Instance.CurrentVip = -1;
            Singleton<GameData>.Instance.UsedAvatarId = 0;
        }

        /// <summary>
        /// Unity calls this with false when the app loses focus, so progress is written at that
        /// moment rather than on every change.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            if(hasFocus == false)
            {
                Save();
            }
        }
    }

    /// <summary>
    /// BinaryFormatter requires the Serializable attribute on this type and on every element type
    /// of its lists.
    /// </summary>
    [System.Serializable]
    public class SaveDataPlayers
    {
        public long Gold;
        public int Exp;
        public int Pts;
        public string Name;
        public string LastName;
        /// <summary>
        /// Lvl and VipLvl map to GameData.CurrentLvl and GameData.CurrentVip.
        /// </summary>
        public int Lvl;
        public int VipLvl;
        public int UsedAvatarId;
        public int BonusTimer;
        public int WheelTimer;
        public List<AchievemntsData.Achievemnt> Achivs;
        public List<AvatarsData.AvatarsSavePlayer> Avatars;

        public SaveDataPlayers(long gold, int exp, int pts, string name, string lastName, int lvl, int vipLvl, int usedAvatarId, int bonusTimer, int wheelTimer)
        {
            this.Gold = gold;
            this.Exp = exp;
            this.Pts = pts;
            this.Name = name;
            this.LastName = lastName;
            this.Lvl = lvl;
            this.VipLvl = vipLvl;
            this.UsedAvatarId = usedAvatarId;
            this.BonusTimer = bonusTimer;
            this.WheelTimer = wheelTimer;
        }
    }
}
