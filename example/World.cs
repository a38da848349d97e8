/*
 * Builds the game's state from a text world file. Each line that is not blank and not a comment
 * names a settlement, sets the scene switch or describes a hero. Heroes take their traits, and
 * their relation and attraction toward the first hero, who becomes Hero.MainHero and is then
 * dropped from Heroes. Factions are made on first mention and shared by name. When the scene is
 * on, it also sets up a mission with one agent per hero and a fight handler, plus a location
 * encounter with one accompanying character per companion. Load needs Campaign.Current to be set
 * already.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SandBox;
using SandBox.Missions.AgentBehaviors;
using SandBox.Missions.MissionLogics;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Settlements.Locations;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;

namespace Example
{
    /// <summary>
    /// The heroes, the settlement and the scene that a world file sets up, as the game holds them.
    /// </summary>
    public class World
    {
        /// <summary>
        /// The order matches fields 4 to 11 of a hero line: fields[4 + i] goes to Properties[i], so
        /// fields[4] is valor and fields[11] is charm.
        /// </summary>
        private static readonly PropertyObject[] Properties =
        {
            DefaultTraits.Valor, DefaultTraits.Honor, DefaultTraits.Mercy, DefaultTraits.Generosity, DefaultTraits.Calculating,
            DefaultCharacterAttributes.Intelligence, DefaultCharacterAttributes.Cunning, DefaultSkills.Charm
        };

        /// <summary>
        /// After Load this holds every hero except the player, in file order.
        /// </summary>
        public List<Hero> Heroes { get; } = new List<Hero>();

        public Dictionary<string, Kingdom> Factions { get; } = new Dictionary<string, Kingdom>();

        /// <summary>
        /// Reads the world file's lines into the running campaign: the first hero is the player.
        /// </summary>
        public static World Load(IEnumerable<string> lines)
        {
            World world = new World();
            Settlement settlement = null;
            bool inScene = false;
            // Lines are trimmed first, so an indented # line is still skipped.
            foreach (string line in lines.Select(line => line.Trim()).Where(line => line.Length > 0 && !line.StartsWith("#")))
            {
                // A null separator array splits on any whitespace, so fields may be spaced with
                // tabs or several blanks.
                string[] fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (fields[0] == "settlement")
                {
                    // The form is "settlement <ownerId> <faction>"; Single throws unless exactly
                    // one hero read so far has that id, so the owner's line must come first, and a
                    // later settlement line replaces an earlier one.
                    settlement = new Settlement { Owner = world.Heroes.Single(hero => hero.StringId == fields[1]), MapFaction = world.Faction(fields[2]) };
                }
                else if (fields[0] == "scene")
                {
                    // Any value other than yes turns the scene off, and the last scene line wins.
                    inScene = fields[1] == "yes";
                }
                else
                {
                    // Every other line, whatever its first word, is read as a hero.
                    world.AddHero(fields);
                }
            }
            // With no hero line, Heroes[0] throws; the player's relations and companions are
            // already set when it is removed.
            Hero player = world.Heroes[0];
            world.Heroes.RemoveAt(0);
            Hero.MainHero = player;
            GameStateManager.Current.ActiveState = inScene ? new MissionState() : null;
            // SetUpMission runs after the player is removed from Heroes and puts the player back
            // in front itself.
            Mission.Current = inScene ? world.SetUpMission(player) : null;
            PlayerEncounter.LocationEncounter = inScene ? new LocationEncounter { Settlement = settlement } : null;
            // Keeping inScene in the condition means the null LocationEncounter is never touched
            // without a scene.
            for (int i = 0; inScene && i < player.CompanionsInParty.Count; i++)
            {
                PlayerEncounter.LocationEncounter.CharactersAccompanyingPlayer.Add(new AccompanyingCharacter(new LocationCharacter()));
            }
            return world;
        }

        // name id gender relation valor honor mercy generosity calculating intelligence cunning charm
        // attraction prisoner lord companion faction
        private void AddHero(string[] fields)
        {
            // The Hero constructor takes the id first, so fields[1] becomes StringId and fields[0]
            // the name; any gender other than female gives a male hero.
            Hero hero = new Hero(fields[1], fields[0]) { IsFemale = fields[2] == "female" };
            for (int i = 0; i < Properties.Length; i++)
            {
                hero.SetValue(Properties[i], int.Parse(fields[4 + i]));
            }
            hero.IsPrisoner = fields[13] == "yes";
            hero.IsLord = fields[14] == "yes";
            hero.MapFaction = Faction(fields[16]);
            // The first hero read is the player, so its relation, attraction and companion fields
            // are never used.
            if (Heroes.Count > 0)
            {
                Hero player = Heroes[0];
                // The shown SetRelation writes both directions, so the player gets the same value
                // toward this hero.
                hero.SetRelation(player, int.Parse(fields[3]));
                // Attraction is stored only from this hero toward the player.
                Campaign.Current.Models.RomanceModel.SetAttraction(hero, player, int.Parse(fields[12]));
                if (fields[15] == "yes")
                {
                    player.CompanionsInParty.Add(hero);
                }
            }
            Heroes.Add(hero);
        }

        /// <summary>
        /// The same name always gives the same Kingdom, so heroes and the settlement of one faction
        /// share its crime rating.
        /// </summary>
        private Kingdom Faction(string name)
        {
            if (!Factions.TryGetValue(name, out Kingdom faction))
            {
                faction = Factions[name] = new Kingdom(name);
            }
            return faction;
        }

        /// <summary>
        /// One agent a hero; a companion's agent follows the player.
        /// </summary>
        private Mission SetUpMission(Hero player)
        {
            // The fight handler is the only behaviour and is no IAgentStateDecider, so a felled
            // agent becomes Killed.
            Mission mission = new Mission();
            mission.MissionBehaviors.Add(new MissionFightHandler());
            // The player's agent comes first and is the only player-controlled one, so Agent.Main
            // finds it; the others follow in file order.
            foreach (Hero hero in Heroes.Prepend(player))
            {
                Agent agent = new Agent { IsHuman = true, IsPlayerControlled = hero == player, Character = new CharacterObject { StringId = hero.StringId, IsHero = true } };
                // Only companions get a navigator, whose daily behaviour group holds a
                // FollowAgentBehavior.
                if (player.CompanionsInParty.Contains(hero))
                {
                    DailyBehaviorGroup behaviorGroup = new DailyBehaviorGroup();
                    behaviorGroup.AddBehavior(new FollowAgentBehavior());
                    AgentNavigator navigator = new AgentNavigator();
                    navigator.AddBehaviorGroup(behaviorGroup);
                    agent.AddComponent(new CampaignAgentComponent { AgentNavigator = navigator });
                }
                mission.Agents.Add(agent);
            }
            return mission;
        }
    }
}
