// Stand-in for the game's SandBox module: campaign agents, their daily behaviours, and the fight
// handler of a settlement scene.
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.MountAndBlade;

namespace SandBox
{
    public class CampaignAgentComponent
    {
        public AgentNavigator AgentNavigator { get; set; }
    }

    public class AgentNavigator
    {
        private readonly List<object> behaviorGroups = new List<object>();

        public void AddBehaviorGroup(object behaviorGroup)
        {
            behaviorGroups.Add(behaviorGroup);
        }

        public T GetBehaviorGroup<T>() where T : class
        {
            return behaviorGroups.OfType<T>().FirstOrDefault();
        }
    }
}

namespace SandBox.Missions.AgentBehaviors
{
    public class DailyBehaviorGroup
    {
        private readonly List<object> behaviors = new List<object>();

        public void AddBehavior(object behavior)
        {
            behaviors.Add(behavior);
        }

        public T GetBehavior<T>() where T : class
        {
            return behaviors.OfType<T>().FirstOrDefault();
        }

        public void RemoveBehavior<T>() where T : class
        {
            behaviors.RemoveAll(behavior => behavior is T);
        }
    }

    public class FollowAgentBehavior
    {
    }
}

namespace SandBox.Missions.MissionLogics
{
    public class MissionFightHandler : MissionLogic
    {
        private Action<bool> onFightEnd;

        /// <summary>
        /// The two sides of the fight that runs; null when none does.
        /// </summary>
        public List<Agent> PlayerSideAgents { get; private set; }

        public List<Agent> OpponentSideAgents { get; private set; }

        /// <summary>
        /// The stub only stores the two sides and the end callback; dropWeapons and
        /// isItemUseDisabled are ignored, while the game's handler acts on them for the fighters.
        /// </summary>
        public void StartCustomFight(List<Agent> playerSideAgents, List<Agent> opponentSideAgents, bool dropWeapons, bool isItemUseDisabled, Action<bool> onFightEndDelegate)
        {
            PlayerSideAgents = playerSideAgents;
            OpponentSideAgents = opponentSideAgents;
            onFightEnd = onFightEndDelegate;
        }

        public override void OnAgentRemoved(Agent affectedAgent)
        {
            if (PlayerSideAgents == null)
            {
                return;
            }
            bool playerSideFell = PlayerSideAgents.All(agent => !agent.IsActive());
            if (playerSideFell || OpponentSideAgents.All(agent => !agent.IsActive()))
            {
                Action<bool> fightEnded = onFightEnd;
                EndFight();
                fightEnded(!playerSideFell);
            }
        }

        public void EndFight()
        {
            PlayerSideAgents = null;
            OpponentSideAgents = null;
            onFightEnd = null;
        }
    }
}
