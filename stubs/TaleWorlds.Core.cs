// Stand-in for the game's TaleWorlds.Core: only what SmallTalk and the example call.
using System.Collections.Generic;
using TaleWorlds.MountAndBlade;

namespace TaleWorlds.Core
{
    public class Game
    {
        public GameType GameType { get; private set; }

        public IGameStarter GameStarter { get; private set; }

        /// <summary>
        /// Starts a game of the given type and hands it to each module's OnGameStart.
        /// </summary>
        public static Game Start(GameType gameType, params MBSubModuleBase[] subModules)
        {
            Game game = new Game { GameType = gameType, GameStarter = gameType.CreateGameStarter() };
            foreach (MBSubModuleBase subModule in subModules)
            {
                subModule.OnGameStart(game, game.GameStarter);
            }
            return game;
        }
    }

    public class GameType
    {
        internal virtual IGameStarter CreateGameStarter()
        {
            return new BasicGameStarter();
        }
    }

    public interface IGameStarter
    {
    }

    public class BasicGameStarter : IGameStarter
    {
    }

    public class GameState
    {
    }

    public class GameStateManager
    {
        public static GameStateManager Current { get; } = new GameStateManager();

        public GameState ActiveState { get; set; }
    }

    public enum AgentState
    {
        Active,
        Unconscious,
        Killed
    }

    public enum MissionMode
    {
        StartUp
    }

    /// <summary>
    /// A trait, attribute or skill whose value a hero holds.
    /// </summary>
    public sealed class PropertyObject
    {
    }

    public static class DefaultCharacterAttributes
    {
        public static readonly PropertyObject Intelligence = new PropertyObject();
        public static readonly PropertyObject Cunning = new PropertyObject();
    }

    public static class DefaultSkills
    {
        public static readonly PropertyObject Charm = new PropertyObject();
    }
}
