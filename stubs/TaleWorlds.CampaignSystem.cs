// Stand-in for the game's TaleWorlds.CampaignSystem: heroes, relations, the campaign clock,
// the conversation manager and the actions that SmallTalk calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TaleWorlds.Core;
using TaleWorlds.Localization;

namespace TaleWorlds.CampaignSystem
{
    public class Hero
    {
        private readonly Dictionary<Hero, int> relations = new Dictionary<Hero, int>();
        private readonly Dictionary<PropertyObject, int> values = new Dictionary<PropertyObject, int>();

        public Hero(string stringId, string name)
        {
            StringId = stringId;
            Name = new TextObject(name);
        }

        public static Hero MainHero { get; set; }

        public static Hero OneToOneConversationHero { get; set; }

        public string StringId { get; }

        public TextObject Name { get; }

        public bool IsFemale { get; set; }

        public bool IsPrisoner { get; set; }

        public bool IsLord { get; set; }

        public IFaction MapFaction { get; set; }

        public List<Hero> CompanionsInParty { get; } = new List<Hero>();

        /// <summary>
        /// Sets a trait level, attribute value or skill value.
        /// </summary>
        public void SetValue(PropertyObject property, int value)
        {
            values[property] = value;
        }

        public int GetTraitLevel(PropertyObject trait)
        {
            return values.TryGetValue(trait, out int value) ? value : 0;
        }

        public int GetAttributeValue(PropertyObject attribute)
        {
            return GetTraitLevel(attribute);
        }

        public int GetSkillValue(PropertyObject skill)
        {
            return GetTraitLevel(skill);
        }

        public int GetRelation(Hero otherHero)
        {
            return relations.TryGetValue(otherHero, out int relation) ? relation : 0;
        }

        public float GetRelationWithPlayer()
        {
            return GetRelation(MainHero);
        }

        public void SetRelation(Hero otherHero, int value)
        {
            relations[otherHero] = value;
            otherHero.relations[this] = value;
        }
    }

    public interface IFaction
    {
        string Name { get; }

        float MainHeroCrimeRating { get; set; }
    }

    public class Kingdom : IFaction
    {
        public Kingdom(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public float MainHeroCrimeRating { get; set; }
    }

    public class Campaign : GameType
    {
        public Campaign()
        {
            Current = this;
        }

        public static Campaign Current { get; private set; }

        public ConversationManager ConversationManager { get; } = new ConversationManager();

        public GameMenuManager GameMenuManager { get; } = new GameMenuManager();

        public GameModels Models { get; } = new GameModels();

        internal double ElapsedDays { get; private set; }

        /// <summary>
        /// The stub's clock only adds the days; unlike the game, no campaign events run as time
        /// passes.
        /// </summary>
        public void WaitDays(double days)
        {
            ElapsedDays += days;
        }

        internal override IGameStarter CreateGameStarter()
        {
            return new CampaignGameStarter(ConversationManager);
        }
    }

    public struct CampaignTime
    {
        private readonly double days;

        private CampaignTime(double days)
        {
            this.days = days;
        }

        public bool IsFuture => days > Campaign.Current.ElapsedDays;

        public static CampaignTime DaysFromNow(float days)
        {
            return new CampaignTime(Campaign.Current.ElapsedDays + days);
        }
    }

    public class GameMenuManager
    {
        public string NextMenu { get; set; }

        public void SetNextMenu(string menuId)
        {
            NextMenu = menuId;
        }
    }

    public class GameModels
    {
        public RomanceModel RomanceModel { get; } = new RomanceModel();
    }

    public class RomanceModel
    {
        private readonly Dictionary<(Hero, Hero), int> attractions = new Dictionary<(Hero, Hero), int>();

        public void SetAttraction(Hero hero, Hero otherHero, int percentage)
        {
            attractions[(hero, otherHero)] = percentage;
        }

        public int GetAttractionValuePercentage(Hero hero, Hero otherHero)
        {
            return attractions.TryGetValue((hero, otherHero), out int percentage) ? percentage : 0;
        }
    }

    public interface IDataStore
    {
    }

    public abstract class CampaignBehaviorBase
    {
        public abstract void RegisterEvents();

        public abstract void SyncData(IDataStore dataStore);
    }

    public class CampaignGameStarter : IGameStarter
    {
        private readonly ConversationManager conversationManager;

        public CampaignGameStarter(ConversationManager conversationManager)
        {
            this.conversationManager = conversationManager;
        }

        public List<CampaignBehaviorBase> CampaignBehaviors { get; } = new List<CampaignBehaviorBase>();

        public void AddBehavior(CampaignBehaviorBase campaignBehavior)
        {
            CampaignBehaviors.Add(campaignBehavior);
        }

        public void AddPlayerLine(string id, string inputToken, string outputToken, string text, Func<bool> conditionDelegate, Action consequenceDelegate, int priority = 100)
        {
            conversationManager.AddSentence(new ConversationSentence(true, inputToken, outputToken, text, conditionDelegate, consequenceDelegate, priority));
        }

        public void AddDialogLine(string id, string inputToken, string outputToken, string text, Func<bool> conditionDelegate, Action consequenceDelegate, int priority = 100)
        {
            conversationManager.AddSentence(new ConversationSentence(false, inputToken, outputToken, text, conditionDelegate, consequenceDelegate, priority));
        }
    }

    public class ConversationSentence
    {
        public ConversationSentence(bool isPlayer, string inputToken, string outputToken, string text, Func<bool> condition, Action consequence, int priority)
        {
            IsPlayer = isPlayer;
            InputToken = inputToken;
            OutputToken = outputToken;
            Text = text;
            Condition = condition;
            Consequence = consequence;
            Priority = priority;
        }

        public bool IsPlayer { get; }

        public string InputToken { get; }

        public string OutputToken { get; }

        public string Text { get; }

        public Func<bool> Condition { get; }

        public Action Consequence { get; }

        public int Priority { get; }
    }

    /// <summary>
    /// Runs a conversation from token to token: the hero's lines are said, the player's are offered.
    /// </summary>
    public class ConversationManager
    {
        private readonly List<ConversationSentence> sentences = new List<ConversationSentence>();
        private readonly List<ConversationSentence> offered = new List<ConversationSentence>();

        /// <summary>
        /// The hero's lines said so far, for the host to show.
        /// </summary>
        public List<string> SaidLines { get; } = new List<string>();

        /// <summary>
        /// The player's options now on offer; empty when no conversation runs.
        /// </summary>
        public List<string> PlayerOptions { get; } = new List<string>();

        internal void AddSentence(ConversationSentence sentence)
        {
            sentences.Add(sentence);
        }

        public void BeginConversation(Hero hero, string token)
        {
            offered.Clear();
            PlayerOptions.Clear();
            Hero.OneToOneConversationHero = hero;
            GoTo(token);
        }

        public void ChooseOption(int index)
        {
            ConversationSentence chosen = offered[index];
            offered.Clear();
            PlayerOptions.Clear();
            chosen.Consequence?.Invoke();
            GoTo(chosen.OutputToken);
        }

        private void GoTo(string token)
        {
            while (token != "close_window")
            {
                // OrderByDescending is stable, so the earlier added line comes first on a tie.
                List<ConversationSentence> lines = sentences.Where(sentence => sentence.InputToken == token).OrderByDescending(sentence => sentence.Priority).ToList();
                ConversationSentence said = lines.FirstOrDefault(sentence => !sentence.IsPlayer && Holds(sentence));
                if (said != null)
                {
                    SaidLines.Add(Render(said.Text));
                    said.Consequence?.Invoke();
                    token = said.OutputToken;
                    continue;
                }
                foreach (ConversationSentence option in lines.Where(sentence => sentence.IsPlayer && Holds(sentence)))
                {
                    offered.Add(option);
                    PlayerOptions.Add(Render(option.Text));
                }
                if (offered.Count > 0)
                {
                    return;
                }
                break;
            }
            Hero.OneToOneConversationHero = null;
        }

        private static bool Holds(ConversationSentence sentence)
        {
            return sentence.Condition == null || sentence.Condition();
        }

        /// <summary>
        /// Renders the line right after its condition ran; the [rf:..., rb:...] face and body
        /// animation tags are not shown.
        /// </summary>
        private static string Render(string text)
        {
            return Regex.Replace(new TextObject(text).ToString(), @"\[[^\]]*\]", "");
        }
    }
}

namespace TaleWorlds.CampaignSystem.CharacterDevelopment
{
    public static class DefaultTraits
    {
        public static readonly PropertyObject Valor = new PropertyObject();
        public static readonly PropertyObject Honor = new PropertyObject();
        public static readonly PropertyObject Mercy = new PropertyObject();
        public static readonly PropertyObject Generosity = new PropertyObject();
        public static readonly PropertyObject Calculating = new PropertyObject();
    }
}

namespace TaleWorlds.CampaignSystem.Actions
{
    public static class ChangeRelationAction
    {
        /// <summary>
        /// Like the game, this clamps the relation to -100..100; but showQuickNotification is
        /// ignored, while the game uses it to decide whether a relation-change notice is shown.
        /// </summary>
        public static void ApplyRelationChangeBetweenHeroes(Hero hero, Hero gainedRelationWith, int relationChange, bool showQuickNotification = true)
        {
            hero.SetRelation(gainedRelationWith, Math.Max(-100, Math.Min(100, hero.GetRelation(gainedRelationWith) + relationChange)));
        }
    }

    public static class ChangeCrimeRatingAction
    {
        /// <summary>
        /// showNotification is ignored here, so nothing reaches InformationManager.Notifications;
        /// the game's action shows a notice when it is true.
        /// </summary>
        public static void Apply(IFaction faction, float deltaCrimeRating, bool showNotification = true)
        {
            faction.MainHeroCrimeRating += deltaCrimeRating;
        }
    }
}

namespace TaleWorlds.CampaignSystem.Encounters
{
    using TaleWorlds.CampaignSystem.Settlements;
    using TaleWorlds.CampaignSystem.Settlements.Locations;

    public static class PlayerEncounter
    {
        public static LocationEncounter LocationEncounter { get; set; }
    }

    public class LocationEncounter
    {
        public Settlement Settlement { get; set; }

        public List<AccompanyingCharacter> CharactersAccompanyingPlayer { get; } = new List<AccompanyingCharacter>();

        public void RemoveAccompanyingCharacter(LocationCharacter locationCharacter)
        {
            CharactersAccompanyingPlayer.RemoveAll(accompanying => accompanying.LocationCharacter == locationCharacter);
        }
    }
}

namespace TaleWorlds.CampaignSystem.Settlements
{
    public class Settlement
    {
        public Hero Owner { get; set; }

        public IFaction MapFaction { get; set; }
    }
}

namespace TaleWorlds.CampaignSystem.Settlements.Locations
{
    public class LocationCharacter
    {
    }

    public class AccompanyingCharacter
    {
        public AccompanyingCharacter(LocationCharacter locationCharacter)
        {
            LocationCharacter = locationCharacter;
        }

        public LocationCharacter LocationCharacter { get; }
    }
}
