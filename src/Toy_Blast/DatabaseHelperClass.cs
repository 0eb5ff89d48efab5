using System;
using System.IO;
using Shared;
using SQLite;
using Toy_Blast.Code_Files;

namespace DBHelper
{
    /// <summary>One saved value: Kind says what it is (see DatabaseHelperClass), Id which one of that kind.</summary>
    public class GameInfo
    {
        [PrimaryKey]
        public string Key { get; set; }
        public int Kind { get; set; }
        public int Id { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Saves and loads the player's progress in an SQLite database in the user's personal folder.
    /// Kinds: 0 game (id 0 level, 1 coins, 2 ads on), 1 stars (id = level), 2 level-screen power
    /// counts, 3 booster counts, 4 booster unlocked, 5 info (id 0 star chest open, 1 toon chest open,
    /// 5 collected stars), 6 settings (id 0 sound, 1 music).
    /// </summary>
    class DatabaseHelperClass
    {
        const int GAME = 0, STARS = 1, POWER = 2, BOOSTER = 3, BOOSTER_UNLOCKED = 4, INFO = 5, SETTING = 6;
        public const int StartCoins = 500;
        public const int StartPowers = 3;

        static string DatabasePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), "puzzle_game.db3");

        SQLiteConnection Open()
        {
            SQLiteConnection database = new SQLiteConnection(DatabasePath);
            database.CreateTable<GameInfo>();
            return database;
        }

        void Save(params (int kind, int id, object value)[] rows)
        {
            using (SQLiteConnection database = Open())
            {
                database.RunInTransaction(() =>
                {
                    foreach (var row in rows)
                    {
                        database.InsertOrReplace(new GameInfo { Key = row.kind + "_" + row.id, Kind = row.kind, Id = row.id, Value = row.value.ToString() });
                    }
                });
            }
        }

        /// <summary>Loads the saved state; with nothing saved, a new player's: level 1, no stars.</summary>
        public void LoadGameData()
        {
            MainPage.LevelNumber = 1;
            MainPage.TotalCoins = StartCoins;
            AdManager.is_enable_ads = true;
            Array.Clear(MainPage.Instance.adventure_starList_);
            Array.Fill(MainPage._power_count, StartPowers);
            Array.Clear(LevelPage.Instance._power_count);
            Array.Clear(LevelPage.Instance.is_active_power);
            Array.Clear(MainPage.settingArray);
            LevelPage.isStarChestOpen = false;
            LevelPage.isToonChestOpen = false;
            LevelPage.collected_star = 0;
            using (SQLiteConnection database = Open())
            {
                foreach (GameInfo row in database.Table<GameInfo>())
                {
                    int value = int.Parse(row.Value);
                    switch (row.Kind)
                    {
                        case GAME:
                            if (row.Id == 0)
                            {
                                MainPage.LevelNumber = value;
                            }
                            else if (row.Id == 1)
                            {
                                MainPage.TotalCoins = value;
                            }
                            else
                            {
                                AdManager.is_enable_ads = value == 1;
                            }
                            break;
                        case STARS:
                            MainPage.Instance.adventure_starList_[row.Id - 1] = value;
                            break;
                        case POWER:
                            MainPage._power_count[row.Id] = value;
                            break;
                        case BOOSTER:
                            LevelPage.Instance._power_count[row.Id] = value;
                            break;
                        case BOOSTER_UNLOCKED:
                            LevelPage.Instance.is_active_power[row.Id] = value == 1;
                            break;
                        case INFO:
                            if (row.Id == 0)
                            {
                                LevelPage.isStarChestOpen = value == 1;
                            }
                            else if (row.Id == 1)
                            {
                                LevelPage.isToonChestOpen = value == 1;
                            }
                            else if (row.Id == 5)
                            {
                                LevelPage.collected_star = value;
                            }
                            break;
                        case SETTING:
                            MainPage.settingArray[row.Id] = value;
                            break;
                    }
                }
            }
        }

        public void UpdatePowerInfo(int id, int kind, string value, string extra)
        {
            Save((kind, id, value));
        }

        /// <summary>
        /// Saves one power count of the kind (2 level-screen power, 3 booster). The level screen
        /// saves the coin total with its powers; the map spends boosters with 0 there, so kind 3
        /// saves no coins.
        /// </summary>
        public void UpdateDatabaseInfo(int index, int count, int kind, int coins)
        {
            if (kind == POWER)
            {
                Save((kind, index, count), (GAME, 1, coins));
            }
            else
            {
                Save((kind, index, count));
            }
        }

        /// <summary>Saves every power and booster count and the coins.</summary>
        public void UpdateAllPower()
        {
            Save((POWER, 0, MainPage._power_count[0]), (POWER, 1, MainPage._power_count[1]), (POWER, 2, MainPage._power_count[2]),
                (POWER, 3, MainPage._power_count[3]), (POWER, 4, MainPage._power_count[4]),
                (BOOSTER, 0, LevelPage.Instance._power_count[0]), (BOOSTER, 1, LevelPage.Instance._power_count[1]),
                (BOOSTER, 2, LevelPage.Instance._power_count[2]), (GAME, 1, MainPage.TotalCoins));
        }

        /// <summary>Saves the map's boosters as unlocked, with their counts.</summary>
        public void EnableLevelPagePowers()
        {
            Save((BOOSTER_UNLOCKED, 0, 1), (BOOSTER_UNLOCKED, 1, 1), (BOOSTER_UNLOCKED, 2, 1),
                (BOOSTER, 0, LevelPage.Instance._power_count[0]), (BOOSTER, 1, LevelPage.Instance._power_count[1]),
                (BOOSTER, 2, LevelPage.Instance._power_count[2]));
        }

        /// <summary>Saves a level's stars and the highest open level.</summary>
        public void UpdateLevel(int level, int stars)
        {
            Save((STARS, level, stars), (GAME, 0, MainPage.LevelNumber));
        }

        public void UpdateSetting(int index)
        {
            Save((SETTING, index, MainPage.settingArray[index]));
        }

        public void UpdateAds()
        {
            Save((GAME, 2, AdManager.is_enable_ads ? 1 : 0));
        }
    }
}
