// The data layer as the game's *DAO classes use it: fixed tables read from Resources, owned rows per savegame,
// FillData's filter/order/limit, Save's new ids, UpdateData and DeleteData.
using System.Collections.Generic;
using System.Globalization;
using DAO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which matters here because they switch
    /// the engine's current savegame and reset static DAO lists.
    /// </summary>
    [Collection("engine")]
    public class DaoTests
    {
        [Fact]
        public void ClothDaoReadsTheRowsOfItsCsvFile()
        {
            SaveGameTests.NewGame();
            // The static list is emptied before GetAll, so the rows compared below come from this
            // GetAll call.
            ClothDAO.clothItems = null;
            Cloth_items items = ClothDAO.GetAll();

            List<string[]> csv = Csv.Parse(Resources.Load<TextAsset>("Cloth_item").text);
            // Row 0 of the CSV is the header, so a file with a header and three rows gives Count 4
            // and three items.
            Assert.Equal(csv.Count - 1, items.Count);
            for (int l = 1; l < csv.Count; l++)
            {
                Cloth_item item = items.Find(c => c.Id == long.Parse(csv[l][0]));
                // Each header cell names a public field of Cloth_item, read by reflection. It is
                // formatted with the invariant culture so decimal values print as the file writes
                // them.
                for (int c = 0; c < csv[0].Length; c++)
                    Assert.Equal(csv[l][c], System.Convert.ToString(typeof(Cloth_item).GetField(csv[0][c]).GetValue(item), CultureInfo.InvariantCulture));
            }
            // GetAll orders by season (current first), then type, model, variation, colour.
            for (int i = 1; i < items.Count; i++)
                Assert.True(items[i - 1].Type <= items[i].Type);
        }

        [Fact]
        public void BuyingAndRemovingClothKeepsToTheCurrentSavegame()
        {
            // NewGame resets the tables, so the owned-cloth ids start at 1 and the counts below
            // hold.
            SaveGameTests.NewGame();
            Cloth_item shirt = Cloth_item.getByid(1);
            CustomizerDAO.ClothType type = (CustomizerDAO.ClothType)shirt.Type;
            // The first purchase is made under savegame 2, so it must stay invisible from savegame
            // 1.
            Engine.SetSavegame(2);
            ClothDAO.AddPurchaseCloth(1);
            Engine.SetSavegame(1);
            Assert.Empty(ClothDAO.GetClothPurchased(type, false, (int)shirt.Sex, 1));
            ClothDAO.AddPurchaseCloth(1);
            ClothDAO.AddPurchaseCloth(2);
            // FillData(null) returns the rows of every savegame. Ids run across the whole table:
            // savegame 2's row took id 1, so savegame 1's two purchases got 2 and 3.
            Assert.Equal(new long[] { 1, 2, 3 }, Cloth_owned.FillData(null).ConvertAll(o => o.Id));
            // Cloth 2 does not match this shirt's type and sex filter, so only the shirt is
            // listed.
            Assert.Equal("Shirt", Assert.Single(ClothDAO.GetClothPurchased(type, false, (int)shirt.Sex, 1)).Title);

            // Only savegame 1's purchase of cloth 1 goes. Savegame 2's row, checked after the
            // switch, remains.
            ClothDAO.RemoveCloth(1);
            Assert.Empty(ClothDAO.GetClothPurchased(type, false, (int)shirt.Sex, 1));
            Engine.SetSavegame(2);
            Assert.Single(ClothDAO.GetClothPurchased(type, false, (int)shirt.Sex, 2));
        }

        [Fact]
        public void BuyingAGameMovesItsStateForThisSavegameOnly()
        {
            SaveGameTests.NewGame();
            Assert.Equal(StoreDAO.PuchaseState.NotOwned, GamingGamesOwnedDAO.isGameOwned(7));
            GamingGamesOwnedDAO.AddPurchasedGame(7, StoreDAO.PuchaseState.Preordered);
            Assert.Equal(StoreDAO.PuchaseState.Preordered, GamingGamesOwnedDAO.isGameOwned(7));
            // The state is updated in place, Preordered to Delivered, and the purchase is not
            // added a second time.
            GamingGamesOwnedDAO.setGameOwnedState(7, StoreDAO.PuchaseState.Delivered);
            Assert.Equal(StoreDAO.PuchaseState.Delivered, GamingGamesOwnedDAO.isGameOwned(7));
            Engine.SetSavegame(2);
            Assert.Equal(StoreDAO.PuchaseState.NotOwned, GamingGamesOwnedDAO.isGameOwned(7));
        }

        [Fact]
        public void OwnedGamesListNewestPurchasesFirstWithinLimits()
        {
            SaveGameTests.NewGame();
            foreach (string name in new[] { "A", "B", "C", "D" })
            {
                Gaming_game g = new Gaming_game { Name = name, Id_savegame = 1 };
                g.Save();
                // C is only preordered, so it is left out of the owned count and lists.
                GamingGamesOwnedDAO.AddPurchasedGame(g.Id, name == "C" ? StoreDAO.PuchaseState.Preordered : StoreDAO.PuchaseState.Purchased);
            }
            Assert.Equal(3, GamingGameLibraryDAO.GetOwnedGamesCount());
            // The purchases are newest first: D, C, B, A. With C skipped, a limit of 2 gives D, B.
            // With (1, 5), D is skipped and up to five follow, which gives B, A.
            Assert.Equal(new[] { "D", "B" }, GamingGameLibraryDAO.GetOwnedGames(2).ConvertAll(g => g.Name));
            Assert.Equal(new[] { "B", "A" }, GamingGameLibraryDAO.GetOwnedGames(1, 5).ConvertAll(g => g.Name));
        }

        [Theory]
        [InlineData(100, 200, 100, 40)]
        [InlineData(-500, 0, 0, 0)]
        public void SubscribersChangeRescalesTheAudienceAndNeverGoBelowZero(long increment, long subscribers, long sex0, long age0)
        {
            SaveGameTests.NewGame();
            Channel ch = new Channel { Id_youtuber = 99, Subscribers = 100, Sex0 = 50, Sex1 = 50 };
            ChannelDAO.IncreaseChannelSubscribers(ch, increment);
            // +100 takes 100 subscribers to 200 and doubles each 50-subscriber sex share to 100.
            // −500 floors at 0 and zeroes every share. Sex2 stays 0 in both cases.
            Assert.Equal(new[] { subscribers, sex0, sex0, 0, age0, age0 }, new[] { ch.Subscribers, ch.Sex0, ch.Sex1, ch.Sex2, ch.Age0, ch.Age4 });
        }

        [Fact]
        public void CardsOfAnotherSavegameAreNewHereAndKeepTheirDeck()
        {
            SaveGameTests.NewGame();
            // Savegame 2 owns cards 1 and 6, and savegame 1 owns card 3.
            new Action_card_owned { Id_savegame = 2, Id_card = 1 }.Save();
            new Action_card_owned { Id_savegame = 2, Id_card = 6 }.Save();
            new Action_card_owned { Id_savegame = 1, Id_card = 3 }.Save();
            // A card owned only in another savegame still counts as new for savegame 1, and a card
            // it already owns does not.
            Assert.Contains(CardsDAO.getNewCardsIfAvailable(1, 2, 30), c => c.Id == 6);
            Assert.DoesNotContain(CardsDAO.getNewCardsIfAvailable(1, 2, 30), c => c.Id == 3);

            CardsDAO.checkActiveCards();   // savegame 1's deck filled from its own cards
            Assert.Equal(1, Action_card_owned.FillData(o => o.Id_savegame == 1 && o.Id_card == 3)[0].Active);
            // Filling savegame 1's deck leaves savegame 2's cards inactive.
            Assert.All(Action_card_owned.FillData(o => o.Id_savegame == 2), o => Assert.Equal(0, o.Active));
        }

        [Fact]
        public void ASituationCardFallsBackToMidVideoAndIsNoneWithoutOne()
        {
            SaveGameTests.NewGame();
            // Card 2, the only Transition card, already used: MidVideo's card 3 instead.
            Assert.Equal(3, CardsDAO.ChooseSituationCard(4, 1, ChannelDAO.ChannelType.Gaming, CardsDAO.CardSection.Transition, 0, true, new List<long> { 2 }).Id);
            // With the MidVideo cards deleted there is nothing left to fall back on, so the choice
            // returns null.
            Situation_card.DeleteData(o => o.Section == (int)CardsDAO.CardSection.MidVideo);
            Assert.Null(CardsDAO.ChooseSituationCard(4, 1, ChannelDAO.ChannelType.Gaming, CardsDAO.CardSection.Transition, 0, true, new List<long> { 2 }));
        }

        [Fact]
        public void ClearOldSavegameDataDropsOldRowsOfThisSavegameButAssistedEvents()
        {
            SaveGameTests.NewGame();
            foreach (float day in new[] { 60f, 80f })
                new Agenda { Id_savegame = 1, Day = day, Literal = "a" + day }.Save();
            new Agenda { Id_savegame = 2, Day = 0, Literal = "other" }.Save();
            new Event { Id_savegame = 1, Day = 10, Assisted = 1, Name = "went" }.Save();
            new Event { Id_savegame = 1, Day = 10, Name = "missed" }.Save();
            new Event { Id_savegame = 1, Day = 50, Name = "recent" }.Save();

            // At day 100 the agenda row at 60 goes and the one at 80 stays, while the unassisted
            // event at 10 goes and the one at 50 stays. The agenda cutoff therefore lies between
            // 60 and 80 and the event cutoff between 10 and 50. Savegame 2's row and assisted
            // events are kept whatever their day.
            GameSaver.ClearOldSavegameData(100);
            Assert.Equal(new[] { "a80", "other" }, Agenda.FillData(null).ConvertAll(a => a.Literal));
            Assert.Equal(new[] { "went", "recent" }, Event.FillData(null).ConvertAll(e => e.Name));
        }
    }
}
