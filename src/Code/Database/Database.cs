/*
 * Keeps the roster and the program's settings in one SQLite file, with a fresh connection for each
 * call. Open creates the Setting and Character tables the first time it is used for a given path.
 * LoadDB builds a new Expedition by passing each stored value through the model's own setters.
 * While it runs, _loading makes the save calls those setters trigger return at once. Saves and
 * restores use reflection: Owner finds which homework part has a given property, and the same
 * field lists fix the column order for both writing and reading.
 */
using LoaCheck.Model;
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;

namespace LoaCheck.Code.Database
{
    /// <summary>
    /// The local SQLite file kept next to the program: one row per character by Key, and a table
    /// of named values for the login, the time stamp, the memo, the window height, the card
    /// setting, the column orders, the server and the two challenges. The UI thread and the reset
    /// thread both call it, so every call holds one lock.
    /// </summary>
    public static class Database
    {
        /// <summary>
        /// Open compares _createdFor with this path, so pointing FilePath at another file makes the
        /// next Open create the tables there.
        /// </summary>
        public static string FilePath = Path.Combine(AppContext.BaseDirectory, "LoaCheck.db");

        /// <summary>
        /// Character values stored beside the name, class, level, key and priority, in the order
        /// LoadDB restores them: hard modes before anything priced, then clears, extras, fees and
        /// the daily runs before their gauges.
        /// </summary>
        static readonly string[] StateFields =
        {
            "IsHard1", "IsHard2", "IsHard3", "IsHard4", "IsHard5", "IsHard6", "IsHard7", "IsKayangelHard", "IsTowerHard",
            "Valtan", "Vykas", "KakulSaydon", "Brelshaza1", "Brelshaza2", "Brelshaza3", "Akkan",
            "CardSix", "CardTwo", "Kayangel1", "Kayangel2", "Kayangel3", "Kayangel4",
            "IvoryTower1", "IvoryTower2", "IvoryTower3", "IvoryTower4", "Argos",
            "ValtanPlus1", "ValtanPlus2", "VvykasPlus1", "VvykasPlus2", "VvykasPlus3",
            "KakulSaydonPlus1", "KakulSaydonPlus2", "KakulSaydonPlus3", "BrelshazaPlus1", "BrelshazaPlus2",
            "BrelshazaPlus3", "BrelshazaPlus4", "BrelshazaPlus5", "BrelshazaPlus6", "AkanPlus1", "AkanPlus2", "AkanPlus3",
            "KayangelGoldPlus1", "KayangelGoldPlus2", "KayangelGoldPlus3", "KayangelGoldPlus4",
            "IvoryTowerGoldPlus1", "IvoryTowerGoldPlus2", "IvoryTowerGoldPlus3", "IvoryTowerGoldPlus4",
            "ValtanBusGold", "VykasBusGold", "KakulSaydonBusGold", "BrelshazaBusGold1", "BrelshazaBusGold2",
            "BrelshazaBusGold3", "AkkanBusGold", "KayangelBusGold", "IvoryTowerBusGold",
            "Chaos1", "Chaos2", "Guardian1", "Guardian2", "Epona1", "Epona2", "Epona3",
            "ChaosCnt", "GuardianCnt", "EponaCnt", "PrevchaosCnt", "PrevchaosCnt2", "PrevguardianCnt", "PrevguardianCnt2",
            "PreveponaCnt", "PreveponaCnt2", "overChaosCnt", "overGuaidianCnt", "overEponaCnt",
        };
        /// <summary>
        /// The gold flags, restored after IsGoldCheck so that they count as a user's ticks do.
        /// </summary>
        static readonly string[] GoldFields =
        {
            "ValtanGoldCheck", "VvykasGoldCheck", "KakulSaydonGoldCheck", "BrelshazaGoldCheck", "AkkanGoldCheck",
            "IvoryTowerGoldCheck", "KayangelGoldCheck",
        };
        /// <summary>
        /// This order, after BaseFields, must match the order of the values Save builds, because
        /// the values are bound by position.
        /// </summary>
        static readonly string[] Fields = StateFields.Concat(GoldFields).ToArray();
        static readonly string[] BaseFields = { "Key", "Priority", "Name", "Class", "Level", "IsGoldCheck", "TotalGold" };
        static readonly string InsertCharacter = "INSERT OR REPLACE INTO \"Character\" ("
            + string.Join(", ", BaseFields.Concat(Fields).Select(x => "\"" + x + "\""))
            + ") VALUES (" + string.Join(", ", BaseFields.Concat(Fields).Select((x, i) => "@p" + i)) + ")";

        /// <summary>
        /// C# lock is reentrant on one thread, so a locked method such as LoadDB or AddDB can call
        /// Get and Set, which take the lock again.
        /// </summary>
        static readonly object _lock = new object();
        /// <summary>
        /// This is the path whose tables have been created; it stays null until the first Open.
        /// </summary>
        static string _createdFor;
        /// <summary>
        /// Only this expedition's characters and challenges are saved; LoadDB and AddDB assign it.
        /// </summary>
        static Expedition _roster;
        /// <summary>
        /// While this is true, AddCharacter, UpdateCharacter and UpdateExpedition return without
        /// writing.
        /// </summary>
        static bool _loading;

        static SqliteConnection Open()
        {
            var connection = new SqliteConnection("Data Source=" + FilePath);
            connection.Open();
            // The table-creation statements run only once per path, not on every connection.
            if (_createdFor != FilePath)
            {
                // Every state and gold field becomes an INTEGER column, so bools are stored as 0
                // or 1.
                string columns = string.Join(", ", Fields.Select(x => "\"" + x + "\" INTEGER"));
                Execute(connection, "CREATE TABLE IF NOT EXISTS Setting (Name TEXT PRIMARY KEY, Value TEXT)");
                Execute(connection, "CREATE TABLE IF NOT EXISTS \"Character\" (\"Key\" INTEGER PRIMARY KEY, Priority INTEGER, Name TEXT, "
                    + "Class TEXT, Level REAL, IsGoldCheck INTEGER, TotalGold INTEGER, " + columns + ")");
                _createdFor = FilePath;
            }
            return connection;
        }

        static void Execute(SqliteConnection connection, string sql, params object[] values)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                // Values are bound as @p0, @p1 and so on in array order; a null value is stored as
                // NULL.
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }

        static string Get(string name)
        {
            lock (_lock)
            {
                using (var connection = Open())
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT Value FROM Setting WHERE Name = @p0";
                    command.Parameters.AddWithValue("@p0", name);
                    // When no row has that name, ExecuteScalar returns null, and callers use null
                    // to mean nothing is stored.
                    return command.ExecuteScalar() as string;
                }
            }
        }

        static void Set(string name, object value)
        {
            lock (_lock)
            {
                using (var connection = Open())
                    Execute(connection, "INSERT OR REPLACE INTO Setting (Name, Value) VALUES (@p0, @p1)",
                        name, value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        static int GetInt(string name)
        {
            // A missing setting reads as 0.
            return int.Parse(Get(name) ?? "0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The stored roster, characters in Priority order, each restored through its own setters
        /// with nothing written meanwhile; the setters move gold as they go, so each character's
        /// stored TotalGold is put back last.
        /// </summary>
        public static Expedition LoadDB()
        {
            lock (_lock)
            {
                var expedition = new Expedition();
                _roster = expedition;
                // This flag must be set before any setter runs, because every restored setter
                // calls back into this class.
                _loading = true;
                try
                {
                    // The static counters are reset here and rebuilt by ReadCharacter as each row
                    // is read.
                    Character.Count = 0;
                    Character.MaxKey = 0;
                    using (var connection = Open())
                    using (var command = connection.CreateCommand())
                    {
                        // Ordering by Priority gives CharacterList its display order.
                        command.CommandText = "SELECT * FROM \"Character\" ORDER BY Priority";
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                                ReadCharacter(reader, expedition);
                        }
                    }
                    // Assigning the count to itself runs its setter again now that the list is
                    // complete, so every character, including ones added after the count reached
                    // six, gets the right IsGoldCheckEnable.
                    expedition.GoldCheckCnt = expedition.GoldCheckCnt;
                    expedition.ServerName = Get("ServerName");
                    // This setter calls UpdateExpedition, which returns because _loading is still
                    // true.
                    expedition.ChallangeGuardian = Get("ChallangeGuardian") == "True";
                    expedition.ChallangeAbyss = Get("ChallangeAbyss") == "True";
                }
                finally
                {
                    // The flag is cleared even if reading throws, so later saves are not blocked.
                    _loading = false;
                }
                return expedition;
            }
        }

        static void ReadCharacter(SqliteDataReader reader, Expedition expedition)
        {
            var character = new Character(expedition);
            character.Key = reader.GetInt32(reader.GetOrdinal("Key"));
            character.Priority = reader.GetInt32(reader.GetOrdinal("Priority"));
            character.Name = reader.GetString(reader.GetOrdinal("Name"));
            character.Class = reader.GetString(reader.GetOrdinal("Class"));
            character.Level = reader.GetFloat(reader.GetOrdinal("Level"));
            expedition.CharacterList.Add(character);
            character.ComputeLevel();
            // The run flags come before their counts, so a restored tick meets a count of 0 and
            // Spend takes nothing. The stored ChaosCnt and Prev values then overwrite whatever the
            // setters left.
            Restore(character, reader, StateFields);
            var daily = character.HomeWork.Daily;
            // The gauges are rebuilt from the restored counts: with ChaosCnt 4, slots 0 to 3 are
            // Visible and slots 4 to 9 are Hidden.
            for (int j = 0; j < 10; j++)
            {
                daily.ChaosRestGage[j] = j < daily.ChaosCnt ? Visibility.Visible : Visibility.Hidden;
                daily.GuardianRestGage[j] = j < daily.GuardianCnt ? Visibility.Visible : Visibility.Hidden;
                daily.EponaRestGage[j] = j < daily.EponaCnt ? Visibility.Visible : Visibility.Hidden;
            }
            // IsGoldCheck counts again on every set, so it is set only where it was on.
            if (reader.GetBoolean(reader.GetOrdinal("IsGoldCheck")))
                character.IsGoldCheck = true;
            // The gold flags are restored only after IsGoldCheck, so their setters see the
            // character's gold check already on.
            Restore(character, reader, GoldFields);
            if (!character.IsGoldCheck)
            {
                for (int i = 0; i < character.TopContentsGoldEnable.Count; i++)
                    character.TopContentsGoldEnable[i] = false;
                // Assigning the list to itself runs its setter after the changes made in place
                // above.
                character.TopContentsGoldEnable = character.TopContentsGoldEnable;
            }
            // This is set last so that the stored total replaces any gold the setters added while
            // restoring.
            character.TotalGold = reader.GetInt32(reader.GetOrdinal("TotalGold"));
            Character.Count++;
            // With stored keys 3, 7 and 5, MaxKey ends at 7.
            Character.MaxKey = Math.Max(Character.MaxKey, character.Key);
        }

        /// <summary>
        /// The part of the character's homework that holds the named value.
        /// </summary>
        static object Owner(Character character, string name)
        {
            object[] parts = { character.HomeWork.Weekly.Commander, character.HomeWork.Weekly.Abyss, character.HomeWork.Daily };
            // The parts are searched as Commander, then Abyss, then Daily, and the first part with
            // the property wins. First throws if no part has a property by that name.
            return parts.First(x => x.GetType().GetProperty(name) != null);
        }

        static void Restore(Character character, SqliteDataReader reader, string[] fields)
        {
            foreach (string name in fields)
            {
                object owner = Owner(character, name);
                var property = owner.GetType().GetProperty(name);
                // Each column is read as Int64 and converted to the property's type, so a stored 1
                // becomes true for a bool.
                object value = Convert.ChangeType(reader.GetInt64(reader.GetOrdinal(name)), property.PropertyType);
                // A setter runs only when the value differs, so its side effects, such as gold
                // counting or Spend, happen only for changed values.
                if (!value.Equals(property.GetValue(owner)))
                    property.SetValue(owner, value);
            }
        }

        static void Save(SqliteConnection connection, Character character)
        {
            // These seven values line up with BaseFields, @p0 to @p6.
            var values = new List<object> { character.Key, character.Priority, character.Name, character.Class,
                character.Level, character.IsGoldCheck, character.TotalGold };
            foreach (string name in Fields)
            {
                object owner = Owner(character, name);
                // Convert.ToInt64 turns a bool into 0 or 1, matching what Restore reads back.
                values.Add(Convert.ToInt64(owner.GetType().GetProperty(name).GetValue(owner)));
            }
            Execute(connection, InsertCharacter, values.ToArray());
        }

        public static void AddCharacter(Character character)
        {
            lock (_lock)
            {
                if (_loading)
                    return;
                using (var connection = Open())
                    Save(connection, character);
            }
        }

        /// <summary>
        /// Saves a character of the roster. Others are skipped: characters waiting in
        /// MainWindowVM.GetCharacter share keys with stored rows.
        /// </summary>
        public static void UpdateCharacter(Character character)
        {
            lock (_lock)
            {
                // Characters outside the current roster, and any save made while loading, are
                // ignored.
                if (_loading || _roster == null || !_roster.CharacterList.Contains(character))
                    return;
                using (var connection = Open())
                    Save(connection, character);
            }
        }

        public static void deleteCharacter(Character character)
        {
            lock (_lock)
            {
                using (var connection = Open())
                    Execute(connection, "DELETE FROM \"Character\" WHERE \"Key\" = @p0", character.Key);
            }
        }

        /// <summary>
        /// Clears what a new roster replaces: the characters and the saved column orders.
        /// </summary>
        public static void deleteAll(Expedition expedition)
        {
            lock (_lock)
            {
                using (var connection = Open())
                {
                    // Other settings, such as the login, memo, time and window height, are kept.
                    Execute(connection, "DELETE FROM \"Character\"");
                    Execute(connection, "DELETE FROM Setting WHERE Name IN ('CommanderOrder', 'AbyssOrder')");
                }
            }
        }

        /// <summary>
        /// Stores the API login and every character of a new roster.
        /// </summary>
        public static void AddDB(Expedition expedition, string apiKey, string characterName, string serverName)
        {
            lock (_lock)
            {
                // _roster is set first so that the UpdateExpedition call below accepts this
                // expedition.
                _roster = expedition;
                Set("ApiKey", apiKey);
                Set("CharacterName", characterName);
                Set("ServerName", serverName);
                UpdateExpedition(expedition);
                using (var connection = Open())
                {
                    foreach (var character in expedition.CharacterList)
                        Save(connection, character);
                }
            }
        }

        public static void LoadAPI(out string apiKey, out string characterName, out string serverName)
        {
            // Each Get takes the lock on its own, so the three values are not read as one step.
            apiKey = Get("ApiKey");
            characterName = Get("CharacterName");
            serverName = Get("ServerName");
        }

        /// <summary>
        /// Saves the roster's two weekly challenges.
        /// </summary>
        public static void UpdateExpedition(Expedition expedition)
        {
            lock (_lock)
            {
                if (_loading || expedition != _roster)
                    return;
                Set("ChallangeGuardian", expedition.ChallangeGuardian);
                Set("ChallangeAbyss", expedition.ChallangeAbyss);
            }
        }

        public static void UpdateTime(int month, int dayOfYear, int hour)
        {
            lock (_lock)
            {
                // All three values are written under one lock, so LoadTime, which takes the same
                // lock, sees either all the old values or all the new ones.
                Set("Month", month);
                Set("DayOfYear", dayOfYear);
                Set("Hour", hour);
            }
        }

        public static void LoadTime(out int month, out int dayOfYear, out int hour)
        {
            lock (_lock)
            {
                // Values that were never stored read as 0.
                month = GetInt("Month");
                dayOfYear = GetInt("DayOfYear");
                hour = GetInt("Hour");
            }
        }

        public static void UpdateMemo(string text)
        {
            Set("Memo", text);
        }

        public static string LoadMemo()
        {
            return Get("Memo");
        }

        public static void saveSize(double height)
        {
            Set("Height", height);
        }

        /// <summary>
        /// The stored window height, 0 when none is stored.
        /// </summary>
        public static double LoadSize()
        {
            return double.Parse(Get("Height") ?? "0", CultureInfo.InvariantCulture);
        }

        public static void UpdateCardCheck(bool isCardChecked)
        {
            Set("IsCardChecked", isCardChecked);
        }

        public static bool LoadCardCheck()
        {
            return Get("IsCardChecked") == "True";
        }

        /// <summary>
        /// Saves one grid's column order: 0 the raids' (CommanderOrder), 1 the abyss contents'
        /// (AbyssOrder).
        /// </summary>
        public static void UpdateOrder(ContentsOrder order, int type)
        {
            // Any type other than 0 saves the abyss order.
            if (type == 0)
                Set("CommanderOrder", string.Join(",", order.CommanderOrder));
            else
                Set("AbyssOrder", string.Join(",", order.AbyssOrder));
        }

        /// <summary>
        /// Both stored column orders, each the default where none is stored. There is one stored
        /// pair, so every id gives the same.
        /// </summary>
        public static ContentsOrder LoadOrder(int id)
        {
            var order = new ContentsOrder();
            string commander = Get("CommanderOrder");
            string abyss = Get("AbyssOrder");
            if (commander != null)
                order.CommanderOrder = commander.Split(',').Select(int.Parse).ToList();
            if (abyss != null)
                order.AbyssOrder = abyss.Split(',').Select(int.Parse).ToList();
            return order;
        }
    }
}
