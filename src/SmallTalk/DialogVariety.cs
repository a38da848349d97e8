/*
 * Picks a random line of player dialogue for a small-talk action. GetFreshDialog builds seven
 * pools of five localizable lines, one pool per action, and compares the requested key against
 * fixed action names. It returns a uniformly chosen entry from the matching pool, or a fixed
 * apology line for any other key. Nothing is kept between calls, since the arrays and the Random
 * are built anew each time.
 */
using System;

namespace SmallTalk
{
    /// <summary>
    /// Holds no state, and its only member is static, so callers use it without creating an
    /// instance.
    /// </summary>
    public class DialogVariety
    {
        /// <summary>
        /// Keys are matched with exact, case-sensitive string equality against "story", "jest",
        /// "boast", "compliment", "insult", "flirt" and "observe". A null or unknown key falls
        /// through to the fallback line rather than throwing.
        /// </summary>
        public static string GetFreshDialog(string freshText)
        {
            // Each entry begins with a {=id} tag, the TaleWorlds localization-key form, with the
            // English text after it. Every line has its own id, so a translation can replace each
            // line separately.
            string[] tellStory =
            {
                "{=small_talk_story_1}(Tell a Story) I see this fool of a lad in the market the other day... ",
                "{=small_talk_story_2}(Tell a Story) I was in the tavern the other night, minding my ale when...",
                "{=small_talk_story_3}(Tell a Story) ...and the wagon wheel was gone in a blink I tell you!",
                "{=small_talk_story_4}(Tell a Story) This isn't one of those Once Upon a Time, tales, I'll warn you first...",
                "{=small_talk_story_5}(Tell a Story) ...but to say they lived happily ever after would be a lie, wouldn't it?"
            };
            string[] jest =
            {
                "{=small_talk_jest_1}(Jest) So three donkeys and a monk walk into a tavern...",
                "{=small_talk_jest_2}(Jest) Two serfs are sharing a flagon of ale when one turns to the other and says...",
                "{=small_talk_jest_3}(Jest) ...And that, is why witches don't trust unicorns!",
                "{=small_talk_jest_4}(Jest) ...aye, so the lad and lass both look at the jester, and he says...",
                "{=small_talk_jest_5}(Jest) ...and he said, nay! That's what the friar said!"
            };
            string[] boast =
            {
                "{=small_talk_boast_1}(Boast) ...and I told that ass of an ass where to shove it!",
                "{=small_talk_boast_2}(Boast) ...but, there I was, nothing but my wits and my bare hands...",
                "{=small_talk_boast_3}(Boast) ...and I swear on my parent's graves that's the truth!",
                "{=small_talk_boast_4}(Boast) ...they looked at each other, looked at me, and like that...",
                "{=small_talk_boast_5}(Boast) Maybe the heavens favored me, or maybe it was fate..."
            };
            string[] observe =
            {
                "{=small_talk_observation_1}(Observation) ...and they say owls are just witches in disguise!",
                "{=small_talk_observation_2}(Observation) ...but are we're all not just looking up at the same sky?",
                "{=small_talk_observation_3}(Observation) It's strange how we're so different, and yet...",
                "{=small_talk_observation_4}(Observation) ...but maybe it's us going around the Sun, eh?",
                "{=small_talk_observation_5}(Observation) The thing about sneezing, and everybody should know this..."
            };
            string[] compliment =
            {
                "{=small_talk_compliment_1}(Compliment) ...and it has not gone unnoticed.",
                "{=small_talk_compliment_2}(Compliment) You may or may not realize it, but I have to say...",
                "{=small_talk_compliment_3}(Compliment) ...and I thought you should know, is all.",
                "{=small_talk_compliment_4}(Compliment) You probably get this all the time, but...",
                "{=small_talk_compliment_5}(Compliment) Eh, it's a good head on your shoulders there, so know that..."
            };
            string[] insult =
            {
                "{=small_talk_insult_1}(Insult) You are like a jester at a funeral...",
                "{=small_talk_insult_2}(Insult) You’re duller than a peasant’s plow, worse yet...",
                "{=small_talk_insult_3}(Insult) ...as for that thing you call a face...",
                "{=small_talk_insult_4}(Insult) ...and for all those reasons, you're a feckless thrall.",
                "{=small_talk_insult_5}(Insult) ...and if wit were denars you'd be the poorest..."
            };

            // The second line holds a {?PLAYER.GENDER}...{?}...{\?} conditional that TaleWorlds
            // text handling uses to choose between Lord and Lady. The doubled backslash in the C#
            // literal becomes a single backslash in the text.
            string[] flirt =
            {
                "{=small_talk_flirt_1}(Flirt) I've seen many beauties in my time...",
                "{=small_talk_flirt_2}(Flirt) I must confess, my {?PLAYER.GENDER}Lord{?}Lady{\\?}, that ever since I saw you...",
                "{=small_talk_flirt_3}(Flirt) I am afraid it would be a travesty if I didn’t tell you...",
                "{=small_talk_flirt_4}(Flirt) Your beauty, my lady, demands attention...",
                "{=small_talk_flirt_5}(Flirt) By the Heavens above, you are as comely as they come..."
            };
            // Next(Length) returns 0 to Length - 1, so with five lines each index from 0 to 4 is
            // equally likely.
            Random rnd = new Random();
            // All branches follow the same pattern, so adding an action needs both a new pool and
            // a matching key branch.
            if (freshText == "story")
            {
                int choice = rnd.Next(tellStory.Length);
                return tellStory[choice];
            }
            else if (freshText == "jest")
            {
                int choice = rnd.Next(jest.Length);
                return jest[choice];
            }
            else if (freshText == "boast")
            {
                int choice = rnd.Next(boast.Length);
                return boast[choice];
            }
            else if (freshText == "compliment")
            {
                int choice = rnd.Next(compliment.Length);
                return compliment[choice];
            }
            else if (freshText == "insult")
            {
                int choice = rnd.Next(insult.Length);
                return insult[choice];
            }
            else if (freshText == "flirt")
            {
                int choice = rnd.Next(flirt.Length);
                return flirt[choice];
            }
            else if (freshText == "observe")
            {
                int choice = rnd.Next(observe.Length);
                return observe[choice];
            }
            else
            {
                // Returned for any unmatched key, including null, so the method always hands back
                // a non-null localizable line.
                return "{=small_talk_whoops}Sorry, I lost my train of thought.";
            }
        }
    }
}
