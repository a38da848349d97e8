/*
 * Checks the rules that the conversation jobs rest on, one at a time: the charm adjustment, the
 * insult floor, the reply bands, both cooldowns, when Flirt and the brawl are offered, how brawl
 * crime is shared out, a lost brawl, and the dialog pool lookup. Most tests build a world with
 * Start and then call ConversationResults, ConversationUtils or BrawlHandler directly instead of
 * choosing options. This shows each rule without the menus around it.
 */
using System.Linq;
using System.Reflection;
using Example;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using Xunit;

namespace SmallTalk.Tests
{
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public class RuleTests : TestWorld
    {
        [Fact]
        public void CharmModifierKeepsCutsRaisesAndFloorsTheScore()
        {
            // Charm 400 keeps 5 and raises -3 to -2. Charm 0 may cut 5 to anywhere from 0 to 4, so
            // only a range is checked, and it leaves -3 alone. A score of -9 is floored to -5.
            ConversationResults results = new ConversationResults();
            Assert.Equal(5, results.GetCharmModifier(5, 400));
            Assert.InRange(results.GetCharmModifier(5, 0), 0, 4);
            Assert.Equal(-3, results.GetCharmModifier(-3, 0));
            Assert.Equal(-2, results.GetCharmModifier(-3, 400));
            Assert.Equal(-5, results.GetCharmModifier(-9, 0));
        }

        [Fact]
        public void InsultLosesAtLeastTwo()
        {
            Start("Aldric player male 0 0 0 2 0 0 5 5 400 0 no no no vlandia", "Ilse ilse female 20 0 0 0 0 0 5 5 0 0 no no no vlandia");
            ConversationResults results = new ConversationResults();
            // -(2 * mercy 2) + tier 0 = -4, raised to -3 by charm 400, then at least 1, doubled
            Assert.Equal(-2, results.Insulted(Hero.MainHero, HeroOf("ilse")));
            // The change is also kept in LastRelationChange, and Ilse's relation drops from 20 to
            // 18.
            Assert.Equal(-2, results.LastRelationChange);
            Assert.Equal(18, HeroOf("ilse").GetRelation(Hero.MainHero));
        }

        [Fact]
        public void RepliesChangeBandAtTheirEdges()
        {
            Game game = Program.StartCampaign();
            object behavior = ((CampaignGameStarter)game.GameStarter).CampaignBehaviors.Single();
            // The non-public GetComplimentResponse is reached by reflection and invoked on the one
            // behavior the campaign registers.
            MethodInfo reply = typeof(SmallTalkCampaignBehavior).GetMethod("GetComplimentResponse", BindingFlags.NonPublic | BindingFlags.Instance);
            string[] expected = { "Stop your groveling", "And this is what", "And this is what", "I see.", "I see.", "Thank you for the kind words.", "Thank you for the kind words.", "That means a lot" };
            // Each neighbouring pair of changes sits on either side of a band edge: -7 and -6, -3
            // and -2, 1 and 2, and 5 and 6. Moving any edge by one therefore breaks a check.
            int[] changes = { -7, -6, -3, -2, 1, 2, 5, 6 };
            for (int i = 0; i < changes.Length; i++)
            {
                Assert.Contains(expected[i], (string)reply.Invoke(behavior, new object[] { changes[i] }));
            }
        }

        [Theory]
        [InlineData(-100, 20)]
        [InlineData(0, 11)]
        [InlineData(100, 1)]
        public void SmallTalkCooldownLastsByRelation(int relation, int days)
        {
            // Cooldown length falls as relation rises: 20 days at -100, 11 at 0 and 1 at 100.
            Start(Player, $"Ilse ilse female {relation} 0 0 0 0 0 5 5 0 0 no no no vlandia");
            // The conversation hero is set first, since the accept and cooldown calls take no hero
            // argument.
            Hero.OneToOneConversationHero = HeroOf("ilse");
            ConversationUtils.SmallTalkAccepted();
            // Waiting one day short of the length leaves the cooldown on, and the final day lifts
            // it, which pins the length exactly.
            Campaign.Current.WaitDays(days - 1);
            Assert.True(ConversationUtils.SmallTalkCooldown());
            Campaign.Current.WaitDays(1);
            Assert.False(ConversationUtils.SmallTalkCooldown());
        }

        [Fact]
        public void BrawlCooldownLastsFourteenDays()
        {
            Start(Player, "Bram bram male -50 0 0 0 0 0 5 5 0 0 no no no vlandia");
            Hero.OneToOneConversationHero = HeroOf("bram");
            ConversationUtils.BrawlAccepted();
            // The brawl cooldown is still on after 13 days and ends on the 14th.
            Campaign.Current.WaitDays(13);
            Assert.True(ConversationUtils.BrawlCooldown());
            Campaign.Current.WaitDays(1);
            Assert.False(ConversationUtils.BrawlCooldown());
        }

        [Fact]
        public void FlirtIsNotOfferedToTheSameGender()
        {
            // Bram is male like the player and has attraction 100, yet Flirt is left out, leaving
            // six options.
            Start(Player, "Bram bram male 20 0 0 0 0 0 5 5 0 100 no no no vlandia");
            Talk("bram");
            Choose("Have a moment to spare?");
            Assert.Equal(6, Conversation.PlayerOptions.Count);
            Assert.DoesNotContain(Conversation.PlayerOptions, option => option.StartsWith("(Flirt)"));
        }

        [Theory]
        [InlineData("Bram bram male -9 0 0 0 0 0 5 5 0 0 no no no vlandia", "yes")]
        [InlineData("Bram bram male -50 0 0 0 0 0 5 5 0 0 no no no vlandia", "no")]
        [InlineData("Bram bram male -50 0 0 0 0 0 5 5 0 0 yes no no vlandia", "yes")]
        public void BrawlIsHiddenAboveMinusTenOnTheMapAndFromAPrisoner(string bram, string inScene)
        {
            // Each case fails one condition for the brawl opening. Relation -9 is above -10, scene
            // no keeps the talk on the map, and a hero marked as prisoner is not offered it, so
            // only small talk and leaving remain.
            Start(Player, bram, "settlement player vlandia", "scene " + inScene);
            Talk("bram");
            Assert.Equal(new[] { "Have a moment to spare?", "I must leave now." }, Conversation.PlayerOptions);
        }

        [Fact]
        public void CrimeSparesTheOwnerAndChargesALordsFaction()
        {
            // With the player owning the settlement, Vlandia charges nothing and only Sturgia,
            // Bram's lord faction, takes 10.
            Start(Player, "Bram bram male -50 0 0 0 0 0 5 5 0 0 no yes no sturgia", "settlement player vlandia", "scene yes");
            new BrawlHandler().HandleRelationAndCrime(Hero.MainHero, HeroOf("bram"), PlayerEncounter.LocationEncounter);
            Assert.Equal(0, World.Factions["vlandia"].MainHeroCrimeRating);
            Assert.Equal(10, World.Factions["sturgia"].MainHeroCrimeRating);

            // When Bram owns the settlement and is a Vlandian lord, both charges fall on Vlandia
            // and add up to 20.
            Start(Player, "Bram bram male -50 0 0 0 0 0 5 5 0 0 no yes no vlandia", "settlement bram vlandia", "scene yes");
            new BrawlHandler().HandleRelationAndCrime(Hero.MainHero, HeroOf("bram"), PlayerEncounter.LocationEncounter);
            Assert.Equal(20, World.Factions["vlandia"].MainHeroCrimeRating);
        }

        [Fact]
        public void LostBrawlKnocksThePlayerOutAndSetsTheUnconsciousMenu()
        {
            Start(Player, "Bram bram male -10 0 0 0 0 0 5 5 0 0 no no no vlandia", "settlement player vlandia", "scene yes");
            Talk("bram");
            Choose("I've had just about enough of you...");
            Choose("(Brawl) We'll see about that!");
            // The player falling unconscious sends the campaign to the unconscious settlement menu
            // and sets the mission's end check time to 0. Unlike a won brawl, it shows no notice.
            Mission.Current.FallAgent(Agent.Main);
            Assert.Equal(AgentState.Unconscious, Agent.Main.State);
            Assert.Equal("settlement_player_unconscious", Campaign.Current.GameMenuManager.NextMenu);
            Assert.Equal(0f, Mission.Current.NextCheckTimeEndMission);
            Assert.Empty(InformationManager.Notifications);
        }

        [Fact]
        public void FreshDialogComesFromTheKeysOwnSet()
        {
            // Keys are lower case and each returns a line from its own label's set; the
            // capitalised Story is not a key and gets the fallback line.
            string[] keys = { "story", "jest", "boast", "compliment", "insult", "flirt", "observe" };
            string[] labels = { "(Tell a Story)", "(Jest)", "(Boast)", "(Compliment)", "(Insult)", "(Flirt)", "(Observation)" };
            for (int i = 0; i < keys.Length; i++)
            {
                Assert.Contains(labels[i], DialogVariety.GetFreshDialog(keys[i]));
            }
            Assert.Equal("{=small_talk_whoops}Sorry, I lost my train of thought.", DialogVariety.GetFreshDialog("Story"));
        }
    }
}
