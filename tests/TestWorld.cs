using System.Linq;
using Example;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Library;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SmallTalk.Tests
{
    /// <summary>
    /// Starts the campaign as the example does and talks as a player does.
    /// </summary>
    public abstract class TestWorld
    {
        // name id gender relation valor honor mercy generosity calculating intelligence cunning charm attraction prisoner lord companion faction
        protected const string Player = "Aldric player male 0 0 0 0 0 0 5 5 400 0 no no no vlandia";

        protected World World { get; private set; }

        protected ConversationManager Conversation => Campaign.Current.ConversationManager;

        protected void Start(params string[] lines)
        {
            Program.StartCampaign();
            InformationManager.Notifications.Clear();
            World = World.Load(lines);
        }

        protected Hero HeroOf(string id)
        {
            return World.Heroes.Single(hero => hero.StringId == id);
        }

        protected void Talk(string id)
        {
            Conversation.BeginConversation(HeroOf(id), "hero_main_options");
        }

        protected void Choose(string optionStart)
        {
            Conversation.ChooseOption(Conversation.PlayerOptions.FindIndex(option => option.StartsWith(optionStart)));
        }
    }
}
