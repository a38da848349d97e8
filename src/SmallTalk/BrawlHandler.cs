/*
 * Sets off a brawl between the player and another hero inside a settlement mission and applies its
 * campaign consequences. StartBrawl lowers relations, finds the player's agent, the recipient's
 * agent and up to one follower per companion, and strips the follow behavior from those followers.
 * It then starts a custom fight through the mission's MissionFightHandler, registers an agent
 * state decider that leaves everyone unconscious, and raises crime ratings. OnBrawlFightEnd reacts
 * to the result. EndFight relies on the handler cached in AfterStart.
 */
using System.Linq;
using System.Collections.Generic;
using SandBox.Missions.MissionLogics;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.MountAndBlade;
using SandBox.Missions.AgentBehaviors;
using SandBox;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Library;

namespace SmallTalk
{
    public class BrawlHandler : MissionLogic
    {
        /// <summary>
        /// Filled in AfterStart and read only by EndFight, so EndFight needs AfterStart to have run
        /// first.
        /// </summary>
        private MissionFightHandler _missionFightHandler;

        /// <summary>
        /// Ignores deathProbability and always reports Unconscious without surgery. Even at a
        /// probability of 0.9, an agent downed in the brawl is knocked out rather than killed.
        /// </summary>
        public class CustomAgentStateDecider : MissionLogic, IAgentStateDecider
        {
            public TaleWorlds.Core.AgentState GetAgentState(Agent effectedAgent, float deathProbability, out bool usedSurgery)
            {
                usedSurgery = false;
                return TaleWorlds.Core.AgentState.Unconscious;
            }
        }
        /// <summary>
        /// Order matters. The relation drops by 20 first, the fight starts next, and the crime
        /// penalties are applied last through HandleRelationAndCrime, using the encounter read at
        /// entry.
        /// </summary>
        public void StartBrawl(Hero player, Hero recipient)
        {
            ChangeRelationAction.ApplyRelationChangeBetweenHeroes(player, recipient, -20, true);
            LocationEncounter locationEncounter = PlayerEncounter.LocationEncounter;
            string recipientId = recipient.StringId;
            int companionsCount = Hero.MainHero.CompanionsInParty.Count();

            // Take(1) leaves each list with zero or one agent. If the recipient has no agent in
            // the scene, the opponents list is empty, and the log line below shows this.
            List<Agent> players = Mission.Current.Agents.Where((Agent agent) => agent.IsHuman && agent.Character.IsHero && agent.IsPlayerControlled).Take(1).ToList();
            List<Agent> opponents = Mission.Current.Agents.Where((Agent agent) => (agent.IsHuman && agent.Character.StringId != null && agent.Character.StringId == recipientId)).Take(1).ToList();
            // Keeps human hero agents whose campaign navigator has a DailyBehaviorGroup holding a
            // FollowAgentBehavior, capped at the player's companion count. With 2 companions and 4
            // matching agents, only the first 2 in Mission.Current.Agents order are taken.
            List<Agent> followers = (from a in Mission.Current.Agents.Where((Agent agent) => (agent.IsHuman && agent.IsHero && agent.GetComponent<CampaignAgentComponent>() != null && agent.GetComponent<CampaignAgentComponent>().AgentNavigator != null)).Select((Agent agent) => new
                                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                                agent = agent,
                                                                                                                                                                                                                                                behaviorGroup = agent.GetComponent<CampaignAgentComponent>().AgentNavigator.GetBehaviorGroup<DailyBehaviorGroup>()
                                                                                                                                                                                                                                            }).Where(a => a.behaviorGroup != null)
                                                                                                                                     select new
                                                                                                                                     {
                                                                                                                                         a = a,
                                                                                                                                         followBehavior = a.behaviorGroup.GetBehavior<FollowAgentBehavior>()
                                                                                                                                     } into a
                                                                                                                                     where a.followBehavior != null
                                                                                                                                     select a).Select(a => a.a.agent).Take(companionsCount).ToList();

            LetsLog.WriteToLog("Players = " + players.Count().ToString() + " Opponents = " + opponents.Count().ToString());
            foreach (Agent follower in followers)
            {
                // The group and behavior are looked up again because the query above returns only
                // the agents. Each selected agent had a follow behavior when it was filtered.
                DailyBehaviorGroup behaviorGroup = follower.GetComponent<CampaignAgentComponent>().AgentNavigator.GetBehaviorGroup<DailyBehaviorGroup>();
                FollowAgentBehavior followBehavior = behaviorGroup.GetBehavior<FollowAgentBehavior>();
                LetsLog.WriteToLog("Follower iterated on");
                if (followBehavior != null)
                {
                    behaviorGroup.RemoveBehavior<FollowAgentBehavior>();
                    LetsLog.WriteToLog("Follower behavior removed");
                }

            }

            // The decider is added to MissionBehaviors only after StartCustomFight.
            // OnBrawlFightEnd is the fight's completion callback.
            CustomAgentStateDecider CustomState = new CustomAgentStateDecider();

            Mission.Current.GetMissionBehavior<MissionFightHandler>().StartCustomFight(players, opponents, true, true, OnBrawlFightEnd);
            Mission.Current.MissionBehaviors.Add(CustomState);
            HandleRelationAndCrime(player, recipient, locationEncounter);
        }

        /// <summary>
        /// Dereferences locationEncounter.Settlement, so a null encounter or settlement throws. A
        /// lord recipient in a settlement the player doesn't own adds 10 with each faction. When
        /// both factions are the same, that faction gains 20.
        /// </summary>
        public void HandleRelationAndCrime(Hero player, Hero recipient, LocationEncounter locationEncounter)
        {
            IFaction settlementFaction = locationEncounter.Settlement.MapFaction;
            if (locationEncounter.Settlement.Owner != Hero.MainHero)
            {
                ChangeCrimeRatingAction.Apply(settlementFaction, 10f, true);
            }
            if (recipient.IsLord)
            {
                IFaction recipientFaction = recipient.MapFaction;
                ChangeCrimeRatingAction.Apply(recipientFaction, 10f, true);
            }
        }

        public override void AfterStart()
        {
            _missionFightHandler = Mission.Current.GetMissionBehavior<MissionFightHandler>();
        }
        /// <summary>
        /// If the player loses but their agent is still present and active, nothing happens here.
        /// </summary>
        private void OnBrawlFightEnd(bool isPlayerSideWon)
        {
            if (isPlayerSideWon)
            {
                InformationManager.AddSystemNotification("You've won!");
            }
            else if (Agent.Main == null || !Agent.Main.IsActive())
            {
                // A zero check time lets the mission end at once, and the unconscious settlement
                // menu is queued to open afterwards.
                Mission.Current.NextCheckTimeEndMission = 0f;
                Campaign.Current.GameMenuManager.SetNextMenu("settlement_player_unconscious");
            }
        }
        /// <summary>
        /// Ends the handler's fight and returns the mission to StartUp mode.
        /// </summary>
        private void EndFight()
        {
            _missionFightHandler.EndFight();
            Mission.Current.SetMissionMode(TaleWorlds.Core.MissionMode.StartUp, false);
        }

        public void RemoveAllAccompanyingCharacters(LocationEncounter locationEncounter)
        {
            // Characters are first copied to a separate list, so the removals don't run over the
            // collection being enumerated.
            List<TaleWorlds.CampaignSystem.Settlements.Locations.LocationCharacter> locationCharacterList = new List<TaleWorlds.CampaignSystem.Settlements.Locations.LocationCharacter>();
            foreach (TaleWorlds.CampaignSystem.Settlements.Locations.AccompanyingCharacter accompanyingCharacter in locationEncounter.CharactersAccompanyingPlayer)
                locationCharacterList.Add(accompanyingCharacter.LocationCharacter);
            foreach (TaleWorlds.CampaignSystem.Settlements.Locations.LocationCharacter locationCharacter in locationCharacterList)
                locationEncounter.RemoveAccompanyingCharacter(locationCharacter);
        }
    }
}
