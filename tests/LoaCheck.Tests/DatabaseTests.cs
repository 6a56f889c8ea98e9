/*
 * Checks that values written through the static Database store can be read back, and what it
 * returns when nothing was stored. xUnit builds a new instance of this class for each test, so the
 * constructor points Database at a new temporary file before every test. Each test writes through
 * one set of calls and reads through the matching loaders, or through new Setting and Expedition
 * objects that reach the same file.
 */
using LoaCheck.Code;
using LoaCheck.Code.Database;
using LoaCheck.Model;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace LoaCheck.Tests
{
    /// <summary>
    /// Each test runs on a fresh database file.
    /// </summary>
    public class DatabaseTests
    {
        public DatabaseTests()
        {
            // The Guid in the file name keeps each test's data apart, so a test never sees values
            // that another test stored.
            Database.FilePath = Path.Combine(Path.GetTempPath(), "loacheck-" + Guid.NewGuid() + ".db");
        }

        [Fact]
        public void StoredValuesComeBack()
        {
            Database.UpdateMemo("수요일 레이드");
            Database.AddDB(new Expedition(), "key-1", "새벽검객", "루페온");
            Database.UpdateTime(12, 348, 7);
            Database.saveSize(640.5);

            Database.LoadAPI(out string apiKey, out string characterName, out string serverName);
            Database.LoadTime(out int month, out int dayOfYear, out int hour);
            Assert.Equal("수요일 레이드", Database.LoadMemo());
            Assert.Equal(("key-1", "새벽검객", "루페온"), (apiKey, characterName, serverName));
            Assert.Equal((12, 348, 7), (month, dayOfYear, hour));
            Assert.Equal(640.5, Database.LoadSize());
            Assert.Equal("루페온", Database.LoadDB().ServerName);
        }

        [Fact]
        public void NothingStoredGivesEmptyValues()
        {
            Database.LoadAPI(out string apiKey, out string characterName, out string serverName);
            Assert.Null(apiKey);
            Assert.Null(Database.LoadMemo());
            Assert.Empty(Database.LoadDB().CharacterList);
            // With no saved order, LoadOrder(0) gives the default column order 1 to 5.
            Assert.Equal(new List<int> { 1, 2, 3, 4, 5 }, Database.LoadOrder(0).CommanderOrder);
        }

        [Fact]
        public void CardSettingIsKept()
        {
            // The setter writes straight to the file, so a second, separate Setting object reads
            // back the stored flag.
            new Setting().IsCardChecked = true;
            Assert.True(new Setting().IsCardChecked);
            new Setting().IsCardChecked = false;
            Assert.False(new Setting().IsCardChecked);
        }

        [Fact]
        public void EachGridKeepsItsOwnColumnOrder()
        {
            // The 9s fill the list that each grid index should not supply: LoadOrder(0) is
            // expected to take CommanderOrder from the grid 0 save and AbyssOrder from the grid 1
            // save.
            var commander = new ContentsOrder { CommanderOrder = new List<int> { 3, 1, 2, 4, 5 }, AbyssOrder = new List<int> { 9, 9, 9, 9, 9 } };
            var abyss = new ContentsOrder { CommanderOrder = new List<int> { 9, 9, 9, 9, 9 }, AbyssOrder = new List<int> { 5, 4, 3, 2, 1 } };
            Database.UpdateOrder(commander, 0);
            Database.UpdateOrder(abyss, 1);

            var loaded = Database.LoadOrder(0);
            Assert.Equal(new List<int> { 3, 1, 2, 4, 5 }, loaded.CommanderOrder);
            Assert.Equal(new List<int> { 5, 4, 3, 2, 1 }, loaded.AbyssOrder);
        }

        [Fact]
        public void DeleteAllDropsTheSavedColumnOrder()
        {
            var order = new ContentsOrder { CommanderOrder = new List<int> { 2, 1, 3, 4, 5 }, AbyssOrder = new List<int> { 2, 1, 3, 4, 5 } };
            Database.UpdateOrder(order, 0);
            Database.UpdateOrder(order, 1);
            // After deleteAll, both lists fall back to the default 1 to 5.
            Database.deleteAll(Database.LoadDB());

            var loaded = Database.LoadOrder(0);
            Assert.Equal(new List<int> { 1, 2, 3, 4, 5 }, loaded.CommanderOrder);
            Assert.Equal(new List<int> { 1, 2, 3, 4, 5 }, loaded.AbyssOrder);
        }

        [Fact]
        public void ChallengesOfTheRosterAreKept()
        {
            var roster = Database.LoadDB();
            // A flag set on a loaded roster is kept, but one set on a new Expedition that was
            // never stored does not reach the stored roster.
            roster.ChallangeAbyss = true;
            new Expedition().ChallangeGuardian = true;

            var loaded = Database.LoadDB();
            Assert.True(loaded.ChallangeAbyss);
            Assert.False(loaded.ChallangeGuardian);
        }
    }
}
