using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Localization;


namespace SmallTalk
{
    /// <summary>
    /// Stores the relation change returned by the most recent action, so the NPC reply can choose
    /// its wording.
    /// </summary>
    public class ConversationResults
    {
        /// <summary>
        /// Holds 0 until the first action. Each action method overwrites it before returning.
        /// </summary>
        public int LastRelationChange { get; private set; } = 0;

        //Joyful Responses
        public int Observed(Hero main_hero, Hero npc_hero)
        {
            // Store first and then return the same value, so the reply and the caller see the same
            // number.
            LastRelationChange = ConversationUtils.ObservationCalculation(main_hero, npc_hero);
            return LastRelationChange;
        }


        /// <summary>
        /// Uses the flirt calculation. The value is kept until the next action replaces it.
        /// </summary>
        public int Flirted(Hero main_hero, Hero npc_hero)
        {
            LastRelationChange = ConversationUtils.FlirtCalculation(main_hero, npc_hero);
            return LastRelationChange;
        }

        //Positive Reponses
        public int ToldStory(Hero main_hero, Hero npc_hero)
        {
            LastRelationChange = ConversationUtils.StoryCalculation(main_hero, npc_hero);
            return LastRelationChange;
        }

        /// <summary>
        /// Uses the boast calculation. Its reply is taken from the entertain table.
        /// </summary>
        public int Boasted(Hero main_hero, Hero npc_hero)
        {
            LastRelationChange = ConversationUtils.BoastCalculation(main_hero, npc_hero);
            return LastRelationChange;
        }

        /// <summary>
        /// Uses the jest calculation. Its reply is taken from the entertain table.
        /// </summary>
        public int Jested(Hero main_hero, Hero npc_hero)
        {
            LastRelationChange = ConversationUtils.JestCalculation(main_hero, npc_hero);
            return LastRelationChange;
        }
        //Flattering Responses

        public int Complimented(Hero main_hero, Hero npc_hero)
        {
            LastRelationChange = ConversationUtils.ComplimentCalculation(main_hero, npc_hero);
            return LastRelationChange;
        }

        //Confrontational Responses

        public int Insulted(Hero main_hero, Hero npc_hero)
        {
            LastRelationChange = ConversationUtils.InsultCalculation(main_hero, npc_hero);
            return LastRelationChange;
        }


    };
}
