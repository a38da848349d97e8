using System.Collections.Generic;
using TaleWorlds.CampaignSystem;


namespace SmallTalk
{
    public static class ConversationUtils
    {
        /// <summary>
        /// Keyed by hero with the time the cooldown ends. Entries live for the session in static
        /// memory and are pruned only when that hero is checked again.
        /// </summary>
        private static Dictionary<Hero, CampaignTime> alreadyChitChatted = new Dictionary<Hero, CampaignTime>();
        private static Dictionary<Hero, CampaignTime> alreadyBrawled = new Dictionary<Hero, CampaignTime>();

        public static bool SmallTalkCooldown()
        {
            // Relies on an active one-to-one conversation; the hero is used directly as the key,
            // so a null hero would make ContainsKey throw.
            Hero person = Hero.OneToOneConversationHero;
            if (alreadyChitChatted.ContainsKey(person))
            {
                // clear out old entries if present
                LetsLog.WriteToLog("already chatted");
                // An expired entry is removed so the hero can chat again; true means still on
                // cooldown.
                if (!alreadyChitChatted[person].IsFuture)
                    alreadyChitChatted.Remove(person);
                else
                    return true;
            }
            LetsLog.WriteToLog("Didn't chat yet");
            return false;
        }
        public static bool BrawlCooldown()
        {
            Hero person = Hero.OneToOneConversationHero;
            if (alreadyBrawled.ContainsKey(person))
            {
                // clear out old entries if present
                LetsLog.WriteToLog("already brawled");
                if (!alreadyBrawled[person].IsFuture)
                    alreadyBrawled.Remove(person);
                else
                    return true;
            }
            LetsLog.WriteToLog("Didn't brawl yet");
            return false;
        }
        public static bool SmallTalkAllowed()
        {
            Hero person = Hero.OneToOneConversationHero;
            // Blocks small talk when both heroes share a gender.
            if (Hero.MainHero.IsFemale == person.IsFemale)
            {  // normal social conversation rejection if trying to chat with someone of the same gender
                return false;
            }
            return true;
        }
        public static void SmallTalkAccepted()
        {
            Hero person = Hero.OneToOneConversationHero;           // get the current person we're speaking with
            // simplified method... just find the lower bound of the 20-day interval for the small conversation:
            int daysFromLast;
            float relation = person.GetRelationWithPlayer();
            if (relation >= 100)
            {
                daysFromLast = 1;     // lower bound = 1 day
            }
            else if (relation <= -100)
            {
                daysFromLast = 20;      // lower bound = 20 days
            }
            else
            {
                // Maps relation linearly onto the cooldown, e.g. relation 0 gives 20 - 9 = 11 days
                // and 50 gives 20 - 14 = 6. The int cast truncates, and the ends are handled
                // above.
                daysFromLast = 20 - (int)((relation + 100.0f) * 19.0f / 200.0);    // interpolate a value between 1-20 days
            }
            // Overwrites any earlier entry, so the latest accepted chat sets the cooldown.
            alreadyChitChatted[person] = CampaignTime.DaysFromNow(daysFromLast);
        }

        public static void BrawlAccepted()
        {
            Hero person = Hero.OneToOneConversationHero;           // get the current person we're speaking with
            int daysFromLast = 14;
            // Brawling has a fixed 14-day cooldown regardless of relation.
            alreadyBrawled[person] = CampaignTime.DaysFromNow(daysFromLast);
        }

    }
}
