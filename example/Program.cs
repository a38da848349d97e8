/*
 * Runs a console host for a dialogue module. StartCampaign loads the module class named in
 * SubModule.xml and starts a campaign with it and with GameLines. Main then reads a world file
 * into that campaign and loops over typed commands. Talk drives the ConversationManager: it prints
 * the hero's lines and lets the player pick options. It then settles any fist fight that a chosen
 * line started in the current mission, and prints the notifications, the next menu, the relation
 * and the crime ratings that the conversation left behind.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using SandBox.Missions.MissionLogics;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;

namespace Example
{
    /// <summary>
    /// The game's own lines that the module's tokens lead back to.
    /// </summary>
    public class GameLines : MBSubModuleBase
    {
        /// <summary>
        /// Game.Start hands each module the starter that the game type creates; for a Campaign this
        /// is a CampaignGameStarter, so the cast holds.
        /// </summary>
        protected override void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
            CampaignGameStarter starter = (CampaignGameStarter)gameStarterObject;
            // Every conversation that reaches lord_pretalk says "Anything else?" and returns to
            // hero_main_options, where Talk also begins, so the player comes back to the main
            // options after a topic.
            starter.AddDialogLine("lord_pretalk", "lord_pretalk", "hero_main_options", "Anything else?", null, null, 100);
            // Priority 10 puts "leave" below options of the default priority 100, because options
            // are listed by descending priority; choosing it closes the window and ends the
            // conversation.
            starter.AddPlayerLine("leave", "hero_main_options", "close_window", "I must leave now.", null, null, 10);
        }
    }

    public static class Program
    {
        /// <summary>
        /// Creates the class that SubModule.xml names from its DLL, and starts a campaign game with it.
        /// </summary>
        public static Game StartCampaign()
        {
            // Single throws unless the file holds exactly one SubModule element; the DLL path and
            // the class name both come from the value attribute of their elements.
            XElement subModule = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "SubModule.xml")).Descendants("SubModule").Single();
            Assembly assembly = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, subModule.Element("DLLName").Attribute("value").Value));
            // CreateInstance needs the type's full name and calls its parameterless constructor.
            MBSubModuleBase module = (MBSubModuleBase)assembly.CreateInstance(subModule.Element("SubModuleClassType").Attribute("value").Value);
            // GameLines comes before the module, so its sentences are added first and win a
            // priority tie, because the conversation order is stable.
            return Game.Start(new Campaign(), new GameLines(), module);
        }

        public static void Main(string[] args)
        {
            // This must run before World.Load, because AddHero reaches the running campaign
            // through Campaign.Current.
            StartCampaign();
            World world = World.Load(File.ReadLines(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "world.txt")));
            Console.WriteLine("Commands: list, talk <number>, wait <days>, quit.");
            string command;
            while ((command = Prompt("> ")) != null && command != "quit")
            {
                // RemoveEmptyEntries lets "talk   2" count as two words.
                string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 1 && words[0] == "list")
                {
                    for (int i = 0; i < world.Heroes.Count; i++)
                    {
                        // The list is numbered from 1; each hero's relation is read toward the
                        // player, whom World.Load made Hero.MainHero.
                        Console.WriteLine($"{i + 1}. {world.Heroes[i].Name}: relation {world.Heroes[i].GetRelation(Hero.MainHero)}");
                    }
                }
                else if (words.Length == 2 && words[0] == "talk" && int.TryParse(words[1], out int number) && number >= 1 && number <= world.Heroes.Count)
                {
                    Talk(world, world.Heroes[number - 1]);
                }
                else if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out int days) && days >= 0)
                {
                    Campaign.Current.WaitDays(days);
                    Console.WriteLine($"{days} days pass.");
                }
                else
                {
                    Console.WriteLine("Unknown command. Commands: list, talk <number>, wait <days>, quit.");
                }
            }
        }

        private static void Talk(World world, Hero hero)
        {
            ConversationManager conversation = Campaign.Current.ConversationManager;
            conversation.BeginConversation(hero, "hero_main_options");
            while (true)
            {
                // Each batch of lines is printed once and then cleared, so the next pass shows
                // only the lines that the last choice produced.
                conversation.SaidLines.ForEach(line => Console.WriteLine($"{hero.Name}: {line}"));
                conversation.SaidLines.Clear();
                // No options means the conversation reached close_window or a token with nothing
                // to say or offer.
                if (conversation.PlayerOptions.Count == 0)
                {
                    break;
                }
                for (int i = 0; i < conversation.PlayerOptions.Count; i++)
                {
                    Console.WriteLine($"  {i + 1}. {conversation.PlayerOptions[i]}");
                }
                string answer = Prompt("choose> ");
                if (answer == null)
                {
                    // At end of input the conversation is left mid-way and the summary below is
                    // skipped.
                    return;
                }
                if (int.TryParse(answer, out int choice) && choice >= 1 && choice <= conversation.PlayerOptions.Count)
                {
                    // ChooseOption runs the option's consequence and follows its output token,
                    // which may add lines and a new set of options for the next pass.
                    conversation.ChooseOption(choice - 1);
                }
                else
                {
                    Console.WriteLine($"Choose a number from 1 to {conversation.PlayerOptions.Count}.");
                }
            }
            // A consequence that started a custom fight leaves PlayerSideAgents set; with no
            // scene, Mission.Current is null and this whole step is skipped.
            MissionFightHandler fight = Mission.Current?.GetMissionBehavior<MissionFightHandler>();
            if (fight?.PlayerSideAgents != null)
            {
                Console.WriteLine($"A fist fight starts! Who falls? 1. you  2. {hero.Name}");
                string answer;
                // The prompt repeats until 1 or 2 is given; at end of input answer is null, so the
                // player's side falls.
                while ((answer = Prompt("falls> ")) != null && answer != "1" && answer != "2")
                {
                    Console.WriteLine("Choose 1 or 2.");
                }
                // The side is copied first, so a behaviour that changes the list while agents fall
                // cannot break the loop; the handler ends the fight once every agent of one side
                // is inactive.
                foreach (Agent agent in (answer == "2" ? fight.OpponentSideAgents : fight.PlayerSideAgents).ToList())
                {
                    Mission.Current.FallAgent(agent);
                    // The state comes from the mission's IAgentStateDecider, or is Killed when the
                    // mission has none.
                    Console.WriteLine($"{agent.Character.StringId} is {agent.State}.");
                }
            }
            // Notifications and the next menu are cleared after printing, so the next conversation
            // reports only its own.
            InformationManager.Notifications.ForEach(notification => Console.WriteLine($"Notification: {notification}"));
            InformationManager.Notifications.Clear();
            if (Campaign.Current.GameMenuManager.NextMenu != null)
            {
                Console.WriteLine($"Next menu: {Campaign.Current.GameMenuManager.NextMenu}");
                Campaign.Current.GameMenuManager.NextMenu = null;
            }
            Console.WriteLine($"Relation with {hero.Name}: {hero.GetRelation(Hero.MainHero)}");
            Console.WriteLine("Crime ratings: " + string.Join(", ", world.Factions.Values.Select(faction => $"{faction.Name} {faction.MainHeroCrimeRating}")));
        }

        private static string Prompt(string prompt)
        {
            Console.Write(prompt);
            string line = Console.ReadLine();
            if (line == null)
            {
                Console.WriteLine();
            }
            // At end of input a newline is printed so later output starts on its own line, and
            // null is passed on to the callers as their stop signal.
            return line?.Trim();
        }
    }
}
