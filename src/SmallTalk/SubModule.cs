using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;

namespace SmallTalk
{
    /// <summary>
    /// The module's entry, named in SubModule.xml: a campaign game gets the small-talk behavior.
    /// </summary>
    public class SubModule : MBSubModuleBase
    {
        protected override void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
            if (game.GameType is Campaign)
            {
                CampaignGameStarter campaignStarter = (CampaignGameStarter)gameStarterObject;
                campaignStarter.AddBehavior(new SmallTalkCampaignBehavior(campaignStarter));
            }
        }
    }
}
