/*
 * Drives whole conversations with heroes built from text lines, then checks the player options
 * offered, the lines said, the relation and crime changes, and the mission state that follow. Each
 * test begins with Start or Program.StartCampaign. Talk then opens the hero's main options. Choose
 * picks the first option whose text begins with the given words, so each Choose acts on whatever
 * options the previous step left. TestWorld turns off test parallelization, so these tests run one
 * at a time against the single Campaign.Current. Every option test reads its expected relation as
 * Ilse's starting 20 plus the hand-worked score.
 */
using System.IO;
using System.Linq;
using Example;
using HarmonyLib;
using SandBox;
using SandBox.Missions.AgentBehaviors;
using SandBox.Missions.MissionLogics;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using Xunit;

namespace SmallTalk.Tests
{
    /// <summary>
    /// One test a job of ../shared/JOBS.md, from the module's start.
    /// </summary>
    public class JobTests : TestWorld
    {
        /// <summary>
        /// Ilse starts at relation 20 with charm 0 and attraction 80, in the field order listed in
        /// TestWorld, so each option score below is the change from 20.
        /// </summary>
        private const string Ilse = "Ilse ilse female 20 0 0 0 0 0 5 5 0 80 no no no vlandia";

        [Fact]
        public void StartAddsTheBehaviorToACampaignGameOnly()
        {
            Game game = Program.StartCampaign();
            // Assert.Single fails if the campaign starter holds any behavior besides the one
            // SmallTalkCampaignBehavior.
            Assert.IsType<SmallTalkCampaignBehavior>(Assert.Single(((CampaignGameStarter)game.GameStarter).CampaignBehaviors));
            // World.Load is called directly rather than through Start, so the campaign started
            // above stays in place while the small talk option is looked for.
            Conversation.BeginConversation(World.Load(new[] { Player, Ilse }).Heroes[0], "hero_main_options");
            Assert.Contains("Have a moment to spare?", Conversation.PlayerOptions);

            // A game started with a plain GameType is not a campaign game, and the call finishing
            // without an exception is the only check for that case.
            Assert.Null(Record.Exception(() => Game.Start(new GameType(), new SubModule())));
        }

        [Fact]
        public void SmallTalkIsAcceptedThenRefusedUntilTheCooldownEnds()
        {
            // This Ilse has relation 0, which gives the same 11-day cooldown that RuleTests checks
            // for relation 0.
            Start(Player, "Ilse ilse female 0 0 0 0 0 0 5 5 0 0 no no no vlandia");
            Talk("ilse");
            Choose("Have a moment to spare?");
            Assert.Equal("Possibly, what is it?", Conversation.SaidLines.Last());

            // A second request straight away is refused, yet the option stays on offer so the
            // player can ask again later.
            Talk("ilse");
            Choose("Have a moment to spare?");
            Assert.Equal(new[] { "Not right now Aldric.", "Anything else?" }, Conversation.SaidLines.TakeLast(2));
            Assert.Contains("Have a moment to spare?", Conversation.PlayerOptions);

            // Eleven days is exactly the cooldown for relation 0, so the request is accepted again
            // on the first day it may be.
            Campaign.Current.WaitDays(11);
            Talk("ilse");
            Choose("Have a moment to spare?");
            Assert.Equal("Possibly, what is it?", Conversation.SaidLines.Last());
        }

        /// <summary>
        /// Plays one option from the small talk menu and checks the whole result: the new relation,
        /// the reply as the second-last said line, the closing line after it, and the return to the
        /// main options. Each call makes a fresh Start, so one test can call it twice.
        /// </summary>
        private void AssertOption(string player, string hero, string option, int relation, string reply)
        {
            Start(player, hero);
            Talk("ilse");
            Choose("Have a moment to spare?");
            Choose(option);
            Assert.Equal(relation, HeroOf("ilse").GetRelation(Hero.MainHero));
            Assert.Contains(reply, Conversation.SaidLines[^2]);
            Assert.Equal("Anything else?", Conversation.SaidLines[^1]);
            Assert.Contains("Have a moment to spare?", Conversation.PlayerOptions);
        }

        // Each score below is worked out by hand from ConversationResults; charm 400 keeps a
        // positive score whole and raises a negative one by 1.
        [Fact]
        public void ComplimentScoresHonorAndLikeTraits()
        {
            // 2 * honor 0 + (5 - distance 0) + tier 1 = 6
            AssertOption(Player, Ilse, "(Compliment)", 26, "Thank you! That means a lot, truly.");
        }

        /// <summary>
        /// Ilse's 20 less the lost 4 gives the expected relation of 16.
        /// </summary>
        [Fact]
        public void InsultLosesTwiceTheScore()
        {
            // -(2 * mercy -1) + tier 0 = 2, doubled and lost: -4
            AssertOption("Aldric player male 0 0 0 -1 0 0 5 5 400 0 no no no vlandia", Ilse, "(Insult)", 16, "Think you're clever, eh?");
        }

        [Fact]
        public void StoryScoresIntelligenceValorAndHonor()
        {
            // -(2 * honor 0) + tier 1 + (2 + valor gap 0) = 3
            AssertOption(Player, Ilse, "(Tell a Story)", 23, "Ha! Thank you, certainly worth a minute of my time.");
        }

        [Fact]
        public void FlirtScoresAttraction()
        {
            // tier 1 + attraction 80 gives 5, other gender = 6
            AssertOption(Player, Ilse, "(Flirt)", 26, "That silver tongue is going to get you into trouble");
        }

        /// <summary>
        /// The two runs differ in the player's intelligence and in both sides' calculating, which
        /// takes the score from 2 to 11 and the relation from 22 to 31.
        /// </summary>
        [Fact]
        public void ObservationScoresCalculatingAndInsight()
        {
            // calculating 0 + insight (intelligence 3 / 2 - 1, less 1 below 4) + (2 - distance 0) + tier 1 = 2
            AssertOption("Aldric player male 0 0 0 0 0 0 3 5 400 0 no no no vlandia", "Ilse ilse female 20 0 0 0 0 0 5 5 0 0 no no no vlandia",
                "(Observation)", 22, "Interesting, I've never thought much about it.");
            // calculating 2 + insight (intelligence 10 / 2 + 1) + (2 - distance 0) + tier 1 = 11
            AssertOption("Aldric player male 0 0 0 0 0 2 10 5 400 0 no no no vlandia", "Ilse ilse female 20 0 0 0 0 2 5 5 0 0 no no no vlandia",
                "(Observation)", 31, "Facinating! I might lose sleep thinking about it now.");
        }

        [Fact]
        public void BoastScoresValorAndHonor()
        {
            // 2 * valor 2 + 2 * honor 1 + tier 1 = 7
            AssertOption("Aldric player male 0 2 1 0 0 0 5 5 400 0 no no no vlandia", Ilse, "(Boast)", 27, "you Legend! Thank you for putting a smile on my face!");
        }

        /// <summary>
        /// The player's cunning is 0 here, and the raised score of -3 leaves Ilse at 17; the reply
        /// is matched only by its opening words.
        /// </summary>
        [Fact]
        public void JestScoresCunning()
        {
            // 2 * (cunning 0 gives -5, charm over 200 adds 2) + (1 + distance 0) + tier 1 = -4, raised by 1
            AssertOption("Aldric player male 0 0 0 0 0 0 5 0 400 0 no no no vlandia", Ilse, "(Jest)", 17, "That's it? I am a busy");
        }

        [Fact]
        public void BrawlIsOfferedThenAvoidedThenCooledDown()
        {
            // Relation -10 is the highest at which the brawl opening is offered, since RuleTests
            // hides it at -9. The scene line puts the talk inside a mission, because the map-only
            // case hides the brawl.
            Start(Player, "Bram bram male -10 0 0 0 0 0 5 5 0 0 no no no vlandia", "settlement player vlandia", "scene yes");
            Talk("bram");
            Choose("I've had just about enough of you...");
            Assert.Equal("I don't think you are going to like where this is going...", Conversation.SaidLines.Last());
            Assert.Equal(new[] { "(Brawl) We'll see about that!", "Nevermind." }, Conversation.PlayerOptions);

            // Backing out sets up no fight sides and leaves the relation at -10.
            Choose("Nevermind.");
            Assert.Contains("Have a moment to spare?", Conversation.PlayerOptions);
            Assert.Null(Mission.Current.GetMissionBehavior<MissionFightHandler>().PlayerSideAgents);
            Assert.Equal(-10, HeroOf("bram").GetRelation(Hero.MainHero));

            // Asking again at once gets a refusal and the closing line instead of the brawl offer.
            Choose("I've had just about enough of you...");
            Assert.Equal(new[] { "Piss off Aldric, don't you have anything better to do?", "Anything else?" }, Conversation.SaidLines.TakeLast(2));
        }

        [Fact]
        public void BrawlStartsAKnockOutFight()
        {
            // Bram is a Sturgian lord and the settlement belongs to Oswin, so Vlandia and Sturgia
            // each charge 10 crime. Cora is a companion and is checked below to have stopped
            // following the player.
            Start(Player, "Bram bram male -10 0 0 0 0 0 5 5 0 0 no yes no sturgia", "Cora cora female 30 0 0 0 0 0 5 5 0 0 no no yes vlandia",
                "Oswin oswin male 0 0 0 0 0 0 5 5 0 0 no yes no vlandia", "settlement oswin vlandia", "scene yes");
            Talk("bram");
            Choose("I've had just about enough of you...");
            Choose("(Brawl) We'll see about that!");

            // Choosing the brawl ends the conversation with no options left and costs 20 relation,
            // taking Bram from -10 to -30.
            Assert.Empty(Conversation.PlayerOptions);
            Assert.Equal(-30, HeroOf("bram").GetRelation(Hero.MainHero));
            Assert.Equal(10, World.Factions["vlandia"].MainHeroCrimeRating);
            Assert.Equal(10, World.Factions["sturgia"].MainHeroCrimeRating);
            Agent cora = Mission.Current.Agents.Single(agent => agent.Character.StringId == "cora");
            Assert.Null(cora.GetComponent<CampaignAgentComponent>().AgentNavigator.GetBehaviorGroup<DailyBehaviorGroup>().GetBehavior<FollowAgentBehavior>());
            MissionFightHandler fight = Mission.Current.GetMissionBehavior<MissionFightHandler>();
            // Each side holds exactly one agent, so the companion does not join the player's side.
            Assert.Same(Agent.Main, Assert.Single(fight.PlayerSideAgents));
            Agent bram = Assert.Single(fight.OpponentSideAgents);
            Assert.Equal("bram", bram.Character.StringId);

            // Knocking Bram out marks him unconscious and produces a single win notice.
            Mission.Current.FallAgent(bram);
            Assert.Equal(AgentState.Unconscious, bram.State);
            Assert.Equal("You've won!", Assert.Single(InformationManager.Notifications));
        }

        [Fact]
        public void RemoveAllAccompanyingCharactersEmptiesTheEncounter()
        {
            Start(Player, "Cora cora female 30 0 0 0 0 0 5 5 0 0 no no yes vlandia", "Dagan dagan male 30 0 0 0 0 0 5 5 0 0 no no yes vlandia",
                "settlement player vlandia", "scene yes");
            Assert.Equal(2, PlayerEncounter.LocationEncounter.CharactersAccompanyingPlayer.Count);
            // The method is called straight on the location encounter, outside any brawl, and must
            // leave both companions off its accompanying list.
            new BrawlHandler().RemoveAllAccompanyingCharacters(PlayerEncounter.LocationEncounter);
            Assert.Empty(PlayerEncounter.LocationEncounter.CharactersAccompanyingPlayer);
        }

        [Fact]
        public void EachStepWritesToHarmonysFileLog()
        {
            // Only the bytes appended after this point are read, so entries from earlier runs
            // cannot satisfy the checks; a missing log counts as length 0.
            long logged = File.Exists(FileLog.LogPath) ? new FileInfo(FileLog.LogPath).Length : 0;
            Start(Player, Ilse);
            Talk("ilse");
            Choose("Have a moment to spare?");
            Choose("(Compliment)");

            using FileStream file = File.OpenRead(FileLog.LogPath);
            file.Seek(logged, SeekOrigin.Begin);
            string log = new StreamReader(file).ReadToEnd();
            Assert.Contains("Dialog is added", log);
            Assert.Contains("Didn't chat yet", log);
            // The logged value 6 is the same Compliment score worked out in
            // ComplimentScoresHonorAndLikeTraits.
            Assert.Contains("Complimented = 6", log);
        }
    }
}
