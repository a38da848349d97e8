// Stand-in for the game's TaleWorlds.MountAndBlade: the module base class and a mission with its
// agents and behaviours, enough for a fist fight in a scene.
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.Core;

namespace TaleWorlds.MountAndBlade
{
    public abstract class MBSubModuleBase
    {
        protected internal virtual void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
        }
    }

    public class MissionState : GameState
    {
    }

    public class CharacterObject
    {
        public string StringId { get; set; }

        public bool IsHero { get; set; }
    }

    public class Agent
    {
        private readonly List<object> components = new List<object>();

        public static Agent Main => Mission.Current?.Agents.FirstOrDefault(agent => agent.IsPlayerControlled);

        public bool IsHuman { get; set; }

        public bool IsHero => Character.IsHero;

        public bool IsPlayerControlled { get; set; }

        public CharacterObject Character { get; set; }

        public AgentState State { get; set; }

        public bool IsActive()
        {
            return State == AgentState.Active;
        }

        public void AddComponent(object component)
        {
            components.Add(component);
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public interface IAgentStateDecider
    {
        AgentState GetAgentState(Agent effectedAgent, float deathProbability, out bool usedSurgery);
    }

    public abstract class MissionBehavior
    {
        public virtual void OnAgentRemoved(Agent affectedAgent)
        {
        }
    }

    public class MissionLogic : MissionBehavior
    {
        public virtual void AfterStart()
        {
        }
    }

    public class Mission
    {
        public static Mission Current { get; set; }

        public List<Agent> Agents { get; } = new List<Agent>();

        public List<MissionBehavior> MissionBehaviors { get; } = new List<MissionBehavior>();

        public float NextCheckTimeEndMission { get; set; } = 10f;

        public MissionMode Mode { get; private set; }

        public T GetMissionBehavior<T>() where T : MissionBehavior
        {
            return MissionBehaviors.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The stub only stores the new mode; atStart is ignored, and no mission behaviour is told
        /// of the change, unlike the game's mission.
        /// </summary>
        public void SetMissionMode(MissionMode newMode, bool atStart)
        {
            Mode = newMode;
        }

        /// <summary>
        /// The agent is struck down: it takes the state that the mission's IAgentStateDecider
        /// gives (Killed where there is none), and every behaviour hears of it.
        /// </summary>
        public void FallAgent(Agent agent)
        {
            IAgentStateDecider decider = MissionBehaviors.OfType<IAgentStateDecider>().FirstOrDefault();
            agent.State = decider != null ? decider.GetAgentState(agent, 1f, out bool usedSurgery) : AgentState.Killed;
            foreach (MissionBehavior behavior in MissionBehaviors.ToList())
            {
                behavior.OnAgentRemoved(agent);
            }
        }
    }
}
