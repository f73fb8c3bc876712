// Save slots: a new game's rows written to a slot and read back, slot choice, metadata, delete (and the
// Load screen's rows deleting and loading their own slot), bad slots; a save holds the channel and clock of its moment.
using System.IO;
using DAO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// This shares the engine collection, so it never runs in parallel with the house tests.
    /// </summary>
    [Collection("engine")]
    public class SaveGameTests
    {
        /// <summary>
        /// For example, "_auto_s" maps to persistentDataPath/saves/_auto_s.sav.
        /// </summary>
        static string SlotPath(string name) { return Path.Combine(Application.persistentDataPath, "saves", name + ".sav"); }

        /// <summary>Fresh data folder and the fixed data alone, as a new game starts; savegame 1.</summary>
        internal static void NewGame()
        {
            TestGame.New();
            SaveGameDataManager.Instance.LoadDefaultGame(null);
            Engine.SetSavegame(1);
            // This clears a save name left over from an earlier test.
            GameSaver.SetSaveGameName(null);
        }

        /// <summary>
        /// Writes a Savegame row with House 2 and hash "h-" plus the name, and a channel for
        /// youtuber 1 with 1234 subscribers; later asserts look for these exact values.
        /// </summary>
        static void SaveRows(string savegameName, string channelName)
        {
            new Savegame { Name = savegameName, Random_hash = "h-" + savegameName, House = 2 }.Save();
            new Channel { Name = channelName, Id_youtuber = 1, Subscribers = 1234 }.Save();
        }

        [Fact]
        public void NewGameRowsSaveToSlotAndLoadBack()
        {
            NewGame();
            // The comma and quotes in the channel name must survive the slot's comma-separated
            // rows.
            SaveRows("Ann", "Ann, the \"best\"");
            GamingGamesOwnedDAO.AddPurchasedGame(2, StoreDAO.PuchaseState.Purchased);
            // With this name set, the save is expected to land in slot1.sav.
            GameSaver.SetSaveGameName("_auto_slot1");
            bool saved = false;
            GameSaver.SaveGame(ok => saved = ok);
            // Asserting straight away requires the callback to have run before SaveGame returns.
            Assert.True(saved);
            Assert.True(File.Exists(SlotPath("slot1")));

            // Resetting to the fixed data empties the channels and un-owns game 2, so the values
            // after loading can only come from the slot.
            SaveGameDataManager.Instance.LoadDefaultGame(null);
            Assert.Empty(Channel.FillData(null));
            Assert.Equal(StoreDAO.PuchaseState.NotOwned, GamingGamesOwnedDAO.isGameOwned(2));

            bool loaded = false;
            SaveGameDataManager.Instance.LoadMostRecentSave(GameSaver.GetSaveGameName(), ok => loaded = ok);
            Assert.True(loaded);
            Channels channels = new Channels();
            channels.GetAll();
            Assert.Equal("Ann, the \"best\"", Assert.Single(channels).Name);
            Assert.Equal(1234, channels[0].Subscribers);
            Assert.Equal(StoreDAO.PuchaseState.Purchased, GamingGamesOwnedDAO.isGameOwned(2));
            Assert.Equal(2, Savegame.getByid(1).House);
        }

        [Theory]
        [InlineData(true, "auto")]
        [InlineData(false, "manual")]
        public void MostRecentSaveChoosesNewerOfSlotAndItsAutosave(bool autoNewer, string expected)
        {
            NewGame();
            SaveRows("manual", "c");
            SaveGameDataManager.Instance.SaveSlot("s", null, null);
            // Each save captures the row as it stands at that moment, so renaming between saves
            // tells the slots apart.
            Savegame.UpdateData(o => o.Name = "auto", null);
            SaveGameDataManager.Instance.AutoSaveSlot("s", null, null);
            Savegame.UpdateData(o => o.Name = "other", null);
            SaveGameDataManager.Instance.SaveSlot("t", null, null);
            System.DateTime now = System.DateTime.UtcNow;
            File.SetLastWriteTimeUtc(SlotPath("s"), now.AddMinutes(autoNewer ? -2 : -1));
            File.SetLastWriteTimeUtc(SlotPath("_auto_s"), now.AddMinutes(autoNewer ? -1 : -2));
            File.SetLastWriteTimeUtc(SlotPath("t"), now);

            // GetSlots lists the slots newest first by last write time.
            Assert.Equal(new[] { "t", autoNewer ? "_auto_s" : "s", autoNewer ? "s" : "_auto_s" }, SaveGameDataManager.Instance.GetSlots());
            bool loaded = false;
            SaveGameDataManager.Instance.LoadMostRecentSave("s", ok => loaded = ok);
            Assert.True(loaded);
            Assert.Equal(expected, Savegame.getByid(1).Name);
        }

        [Fact]
        public void SlotShowsItsMetadataAndDeleteReturnsItsHash()
        {
            NewGame();
            SaveRows("Ann", "c");
            SaveGameDataManager.SaveMetadata meta = new SaveGameDataManager.SaveMetadata { alias = "Ann", channel_name = "Cook, Ann", channel_type = (int)ChannelDAO.ChannelType.Cocina, level = 3 };
            SaveGameDataManager.Instance.SaveSlot("s", null, meta);

            SaveGameDataManager.SaveMetadata read = SaveGameDataManager.SaveMetadata.parse("s");
            // The hash is never set on meta, so "h-Ann" comes from the Savegame row's Random_hash.
            Assert.Equal(new object[] { "Ann", "Cook, Ann", ChannelDAO.ChannelType.Cocina, 3, "h-Ann" },
                new object[] { read.alias, read.channel_name, (ChannelDAO.ChannelType)read.channel_type, read.level, read.hash });
            Assert.True(SaveGameDataManager.Instance.ExistsAnySlot());
            Assert.Equal("h-Ann", SaveGameDataManager.Instance.DeleteSlot("s"));
            Assert.False(SaveGameDataManager.Instance.ExistsAnySlot());

            // The menu's Load screen lists the slots, the newest first: the first row's delete button (confirmed) deletes its
            // slot, a click on the second row loads its slot.
            meta.channel_type = (int)ChannelDAO.ChannelType.Gaming;
            SaveGameDataManager.Instance.SaveSlot("s", null, meta);
            // Ageing s by a minute makes t the first row (slotPrefab(Clone)1) and s the second
            // row.
            File.SetLastWriteTimeUtc(SlotPath("s"), System.DateTime.UtcNow.AddMinutes(-1));
            // Slot t stores "Bob" while s keeps "Ann", so reading "Ann" after loading proves the
            // second row loaded s.
            Savegame.UpdateData(o => o.Name = "Bob", null);
            SaveGameDataManager.Instance.SaveSlot("t", null, meta);
            // keepFolder keeps the slots written above for the main menu to list.
            Host.GamePlayer p = TestGame.ToMainMenu(keepFolder: true);
            p.Do("click UIMainController/uiMain/buttonLoad");
            p.Do("wait 2");
            p.Do("click UIMainController/uiLoad/contents/slotPrefab(Clone)1/buttonDelete");
            // The delete button alone only asks for confirmation, and the file stays until
            // confirmAccept.
            Assert.True(File.Exists(SlotPath("t")));
            p.Do("click UIMainController/uiMenuConfirmation/confirmAccept");
            Assert.False(File.Exists(SlotPath("t")));
            Assert.Contains("Loaded result = True", p.Do("click UIMainController/uiLoad/contents/slotPrefab(Clone)2"));
            Assert.Equal("Ann", Savegame.getByid(1).Name);
            p.Quit();
        }

        [Fact]
        public void ContinueBringsBackTheChannelAndClockOfTheMomentOfSaving()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Val Saver", out _);
            p.Do("wait 2");
            ChannelDAO.IncreaseChannelViews(ChannelDAO.getChannel(), 40);   // a video's reward, as VideoMaker pays it
            ChannelDAO.IncreaseChannelSubscribers(ChannelDAO.getChannel(), 30);
            p.Do("wait 1");   // the clock runs on from the game's last write-back of the date
            p.Do("click Common/UIController/canvasHUD/UIGame/uiRec/buttonPause_mobile");   // holds the clock
            // The clock is held by the pause, so the save must store exactly this day, which is
            // compared with equality below rather than with a range.
            float day = Engine.Get().current_day;
            p.Do("click Common/UIController/screenscontainer/UIOptions(Clone)/mainPanel/buttonExit");
            p.Do("click Common/UIController/screenscontainer/UIOptions(Clone)/exitConfirmPanel/buttonAccept");
            p.Do("wait 6");
            p.Do("click UIMainController/uiMain/buttonContinue");
            p.Do("wait 8");
            // Elements are compared through object.Equals, so the long suffixes must match the
            // types of Views and Subscribers, and the day must match as an exact float.
            Assert.Equal(new object[] { 40L, 30L, day }, new object[] { ChannelDAO.getChannel().Views, ChannelDAO.getChannel().Subscribers, Engine.Get().savegameData.Current_date });
            p.Quit();
        }

        [Theory]
        [InlineData(null)]
        [InlineData("not a save file\n")]
        [InlineData("@meta\nalias,channel_name,channel_type,level,hash\nA,c,0,1,h\n@table Savegame\nId,House\n1,two\n")]
        public void MissingOrCorruptSlotReportsFailure(string content)
        {
            // The three cases are no file, text with no save format, and a slot whose House value
            // "two" is not a number.
            NewGame();
            // A null content writes nothing, leaving no slot file at all.
            if (content != null) { Directory.CreateDirectory(Path.GetDirectoryName(SlotPath("bad"))); File.WriteAllText(SlotPath("bad"), content); }
            // Starting at null makes Assert.False fail if the callback never runs.
            bool? loaded = null;
            SaveGameDataManager.Instance.LoadSlot("bad", ok => loaded = ok);
            Assert.False(loaded);
        }
    }
}
