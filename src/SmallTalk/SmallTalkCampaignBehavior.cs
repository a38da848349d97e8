/*
 * Adds a small-talk and brawl branch to the hero_main_options conversation menu and picks a lord's
 * reply from the relation change that the player's chosen topic produced. The constructor
 * registers all fixed player and NPC lines at once through the stored CampaignGameStarter;
 * RegisterEvents and SyncData are empty, so nothing here is saved with the campaign. Each topic's
 * condition draws its text from DialogVariety, and its consequence asks ConversationResults for an
 * outcome and then calls HandleResult. HandleResult adds one NPC reply line per output token the
 * first time that token is used, and that reply maps ConversationResults.LastRelationChange to
 * tiered text through the Get*Response methods.
 */
using System.Collections.Generic;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;

namespace SmallTalk
{
    /// <summary>
    /// The topic consequences and the reply conditions use the same ConversationResults and
    /// BrawlHandler instances held here, which is how an outcome computed in one delegate reaches
    /// another.
    /// </summary>
    public class SmallTalkCampaignBehavior : CampaignBehaviorBase
    {
        /// <summary>
        /// Kept after construction because HandleResult adds reply lines later, while conversations
        /// are running.
        /// </summary>
        private CampaignGameStarter game;
        /// <summary>
        /// Dialogs are added here rather than in RegisterEvents, so they exist as soon as the
        /// behavior object is built.
        /// </summary>
        public SmallTalkCampaignBehavior(CampaignGameStarter game)
        {
            this.game = game;
            AddSmallTalkDialogs();
        }

        public override void RegisterEvents()
        {
        }


        /// <summary>
        /// The reply conditions read LastRelationChange from this same instance that the topic
        /// consequences call, so the player's choice and the NPC's answer stay linked through it.
        /// </summary>
        private ConversationResults conversationResultsInstance = new ConversationResults();

        public override void SyncData(IDataStore dataStore)
        {
        }

        /// <summary>
        /// Used only by the BrawlStarted consequence.
        /// </summary>
        BrawlHandler brawlHandlerInstance = new BrawlHandler();

        /// <summary>
        /// Output tokens that already have a reply line. It is not persisted, so it starts empty
        /// with each new instance.
        /// </summary>
        private HashSet<string> addedResponses = new HashSet<string>();


        /// <summary>
        /// Two entries hang off hero_main_options; small talk passes a cooldown or acceptance step
        /// into SmallTalkContinues, and brawl passes the same kind of step into BrawlContinues.
        /// </summary>
        private void AddSmallTalkDialogs()
        {

            LetsLog.WriteToLog("Dialog is added");

            // It has no condition, so it is offered every time; any gating happens in the NPC
            // lines that listen on SmallTalkStartOutput.
            game.AddPlayerLine(
                "SmallTalkStart",
                "hero_main_options",
                "SmallTalkStartOutput",
                "{=SmallTalkStart}Have a moment to spare?",
                null,
                null,
                90
            );


            // Brawl

            game.AddPlayerLine(
             "BrawlStart",
             "hero_main_options",
             "BrawlStartOutput",
             "{=BrawlStart}I've had just about enough of you...",
			 delegate
             {
                 // All three checks must hold: relation at or below -10 (so -10 shows the option
                 // and -9 hides it), a MissionState as the active game state, and a conversation
                 // hero who is not a prisoner.
                 if (Hero.MainHero.GetRelation(Hero.OneToOneConversationHero) <= -10 && GameStateManager.Current.ActiveState is MissionState 
                 && !Hero.OneToOneConversationHero.IsPrisoner)
                 {
                     return true;
                 }
                 return false;
             },
             null,
             90
             );
            


            // Cooldown

            game.AddDialogLine(
              "SmallTalkCooldown",
              "SmallTalkStartOutput",
              "lord_pretalk",
              "{=SmallTalkCooldown}Not right now {PLAYER_NAME}.[rf:negative, rb:negative]",
              delegate
              {
                  // When the cooldown check is false, this line is skipped and the unconditioned
                  // SmallTalkEngaged line on the same input token answers instead; this line
                  // carries priority 110 against that line's 100.
                  if (!ConversationUtils.SmallTalkCooldown())
                      return false;

                  // PLAYER_NAME is set only on the path where this line will be used, just before
                  // its text is needed.
                  MBTextManager.SetTextVariable("PLAYER_NAME", Hero.MainHero.Name);
                  return true;
              },
              null,
              110
            );


            game.AddDialogLine(
              "BrawlCooldown",
              "BrawlStartOutput",
              "lord_pretalk",
              "{=BrawlCooldown}Piss off {PLAYER_NAME}, don't you have anything better to do?[rf:negative, rb:negative]",
              delegate
              {
                  // Mirrors the small-talk cooldown: if BrawlCooldown is false, BrawlEngaged on
                  // the same token is the line left to answer.
                  if (!ConversationUtils.BrawlCooldown())
                      return false;

                  MBTextManager.SetTextVariable("PLAYER_NAME", Hero.MainHero.Name);
                  return true;
              },
              null,
              110
            );

            // Accepted

            game.AddDialogLine(
              "SmallTalkEngaged",
              "SmallTalkStartOutput",
              "SmallTalkContinues",
              "{=SmallTalkEngaged}Possibly, what is it?[rf:unsure, rb:unsure]",
              null,
              () => ConversationUtils.SmallTalkAccepted(),
              100
            );

            // Its consequence calls ConversationUtils.BrawlAccepted when the line is spoken, and
            // the player then chooses between BrawlStarted and BrawlAvoided.
            game.AddDialogLine(
              "BrawlEngaged",
              "BrawlStartOutput",
              "BrawlContinues",
              "{=BrawlEngaged}I don't think you are going to like where this is going...[rf:unsure, rb:unsure]",
              null,
              () => ConversationUtils.BrawlAccepted(),
              100
            );


            // Conflict

            game.AddPlayerLine(
              "BrawlStarted",
              "BrawlContinues",
              "close_window",
              "{=BrawlStarted}(Brawl) We'll see about that!",
              null,
              () => brawlHandlerInstance.StartBrawl(Hero.MainHero, Hero.OneToOneConversationHero),
              90
            );

            // Returns to the main menu without calling anything, although BrawlAccepted has
            // already run in the previous step.
            game.AddPlayerLine(
              "BrawlAvoided",
              "BrawlContinues",
              "hero_main_options",
              "{=BrawlAvoided}Nevermind.",
              null,
              null,
              90
            );

            //Compliment

            game.AddPlayerLine(
              "SmallTalkCompliment",
              "SmallTalkContinues",
              "SmallTalkCompliment",
              "{SMALL_TALK_COMPLIMENT}",
              delegate
              {

                  // Whatever GetFreshDialog returns here is what gets displayed and logged.
                  string tempString = DialogVariety.GetFreshDialog("compliment");
                  LetsLog.WriteToLog("reply is using = " + tempString);

                  // The player line's text is only the {SMALL_TALK_COMPLIMENT} variable, so it is
                  // refilled from DialogVariety each time this condition is evaluated.
                  MBTextManager.SetTextVariable("SMALL_TALK_COMPLIMENT", tempString);
                  // Returning true always offers the topic. Complimented is evaluated as
                  // HandleResult's argument, so it runs on every choice, even after the reply line
                  // already exists.
                  return true;
              },

              () => HandleResult(conversationResultsInstance.Complimented(Hero.MainHero, Hero.OneToOneConversationHero), "SmallTalkCompliment"),
             90
            );

            //Insult

            game.AddPlayerLine(
              "SmallTalkInsult",
              "SmallTalkContinues",
              "SmallTalkInsult",
              "{SMALL_TALK_INSULT}",
              delegate
              {

                  // Same pattern as the compliment line.
                  string tempString = DialogVariety.GetFreshDialog("insult");
                  // Logs the same string that becomes the player's insult text.
                  LetsLog.WriteToLog("reply is using = " + tempString);

                  // The consequence routes to the SmallTalkInsult token, which HandleResult
                  // answers with GetInsultResponse.
                  MBTextManager.SetTextVariable("SMALL_TALK_INSULT", tempString);
                  return true;
              },
              () => HandleResult(conversationResultsInstance.Insulted(Hero.MainHero, Hero.OneToOneConversationHero), "SmallTalkInsult"),
              90
            );

            // Story

            game.AddPlayerLine(
              "SmallTalkStory",
              "SmallTalkContinues",
              "SmallTalkEntertain",
              "{SMALL_TALK_STORY}",
              delegate
              {

                  // Story, Boast and Jest all lead to SmallTalkEntertain, so they share one reply
                  // line, and whichever of them is chosen first creates it.
                  string tempString = DialogVariety.GetFreshDialog("story");
                  LetsLog.WriteToLog("reply is using = " + tempString);

                  MBTextManager.SetTextVariable("SMALL_TALK_STORY", tempString);
                  return true;
              },
              () => HandleResult(conversationResultsInstance.ToldStory(Hero.MainHero, Hero.OneToOneConversationHero), "SmallTalkEntertain"),
              90
            );

            // Flirt 

            game.AddPlayerLine(
              "SmallTalkFlirt",
              "SmallTalkContinues",
              "SmallTalkFlirt",
              "{SMALL_TALK_FLIRT}",
              delegate
              {
                  // When SmallTalkAllowed is false, the flirt topic is hidden and no flirt text is
                  // drawn from DialogVariety.
                  if (ConversationUtils.SmallTalkAllowed())
                  {
                      string tempString = DialogVariety.GetFreshDialog("flirt");
                      LetsLog.WriteToLog("reply is using = " + tempString);

                      MBTextManager.SetTextVariable("SMALL_TALK_FLIRT", tempString);
                      return true;
                  }
                  else
                      return false;
              },
              () => HandleResult(conversationResultsInstance.Flirted(Hero.MainHero, Hero.OneToOneConversationHero), "SmallTalkFlirt"),
              90
            );

            // Observation

            game.AddPlayerLine(
              "SmallTalkObservation",
              "SmallTalkContinues",
              "SmallTalkObserve",
              "{SMALL_TALK_OBSERVE}",
              delegate
              {

                  // The SmallTalkObserve output token matches HandleResult's observe branch, so
                  // the reply comes from GetObserveResponse.
                  string tempString = DialogVariety.GetFreshDialog("observe");
                  LetsLog.WriteToLog("reply is using = " + tempString);

                  MBTextManager.SetTextVariable("SMALL_TALK_OBSERVE", tempString);
                  return true;
              },
              () => HandleResult(conversationResultsInstance.Observed(Hero.MainHero, Hero.OneToOneConversationHero), "SmallTalkObserve"),
             90
            );

            // Boast

            game.AddPlayerLine(
              "SmallTalkBoast",
              "SmallTalkContinues",
              "SmallTalkEntertain",
              "{SMALL_TALK_BOAST}",
              delegate
              {

                  // Boast shares SmallTalkEntertain with Story and Jest, so its reply text comes
                  // from GetEntertainResponse.
                  string tempString = DialogVariety.GetFreshDialog("boast");
                  LetsLog.WriteToLog("reply is using = " + tempString);

                  MBTextManager.SetTextVariable("SMALL_TALK_BOAST", tempString);
                  return true;
              },
              () => HandleResult(conversationResultsInstance.Boasted(Hero.MainHero, Hero.OneToOneConversationHero), "SmallTalkEntertain"),
              90
            );

            // Jest

            game.AddPlayerLine(
              "SmallTalkJest",
              "SmallTalkContinues",
              "SmallTalkEntertain",
              "{SMALL_TALK_JEST}",
              delegate
              {

                  // Same pattern as Boast; only the DialogVariety key and the ConversationResults
                  // call differ.
                  string tempString = DialogVariety.GetFreshDialog("jest");
                  LetsLog.WriteToLog("reply is using = " + tempString);

                  MBTextManager.SetTextVariable("SMALL_TALK_JEST", tempString);
                  return true;
              },
              () => HandleResult(conversationResultsInstance.Jested(Hero.MainHero, Hero.OneToOneConversationHero), "SmallTalkEntertain"),
              90
            );
        }


        /// <summary>
        /// Runs as a player line's consequence. The first call for a token adds an NPC reply line
        /// under it; later calls reuse that line. The relationChange argument is not read; the
        /// reply reads LastRelationChange when its condition is evaluated.
        /// </summary>
        public void HandleResult(int relationChange, string npcResponse)
        {
            // HashSet.Add returns false for a token already present, so each token gets a single
            // reply line for the life of this instance, and later calls stop here.
            if (!addedResponses.Add(npcResponse))
                return;
            // Each branch adds a line with the same id, SmallTalkResponse, but its own input
            // token, so the token the player line led to decides which reply is spoken.
            if (npcResponse == "SmallTalkEntertain")
                game.AddDialogLine(
                  "SmallTalkResponse",
                  npcResponse,
                  "lord_pretalk",
                  "{SMALL_TALK_RESPONSE}",
                  delegate
                  {

                      // LastRelationChange is read when the reply's condition runs, not when the
                      // line was added, so every later use picks up the newest outcome.
                      string tempString = GetEntertainResponse(conversationResultsInstance.LastRelationChange);
                      // Logs the relation change number, not the chosen text.
                      LetsLog.WriteToLog("reply is using = " + conversationResultsInstance.LastRelationChange);

                      MBTextManager.SetTextVariable("SMALL_TALK_RESPONSE", tempString);
                      return true;
                  },
                  null,
                  100
                );
            else if (npcResponse == "SmallTalkFlirt")
                game.AddDialogLine(
                 "SmallTalkResponse",
                 npcResponse,
                 "lord_pretalk",
                 "{SMALL_TALK_RESPONSE}",
                 delegate
                 {

                     // Flirt replies use the same five tiers, with flirt-specific wording.
                     string tempString = GetFlirtResponse(conversationResultsInstance.LastRelationChange);
                     LetsLog.WriteToLog("reply is using = " + conversationResultsInstance.LastRelationChange);

                     MBTextManager.SetTextVariable("SMALL_TALK_RESPONSE", tempString);
                     return true;
                 },
                 null,
                 100
               );
            else if (npcResponse == "SmallTalkCompliment")
                game.AddDialogLine(
                    "SmallTalkResponse",
                    npcResponse,
                    "lord_pretalk",
                    "{SMALL_TALK_RESPONSE}",
                    delegate
                    {

                        // For example, a LastRelationChange of 3 yields the compliment "enjoy"
                        // text.
                        string tempString = GetComplimentResponse(conversationResultsInstance.LastRelationChange);
                        LetsLog.WriteToLog("reply is using = " + conversationResultsInstance.LastRelationChange);

                        MBTextManager.SetTextVariable("SMALL_TALK_RESPONSE", tempString);
                        return true;
                    },
                    null,
                    100
                    );
            else if (npcResponse == "SmallTalkInsult")
                game.AddDialogLine(
                   "SmallTalkResponse",
                   npcResponse,
                   "lord_pretalk",
                   "{SMALL_TALK_RESPONSE}",
                   delegate
                   {

                       // For example, a LastRelationChange of -8 yields the harsh insult text.
                       string tempString = GetInsultResponse(conversationResultsInstance.LastRelationChange);
                       LetsLog.WriteToLog("reply is using = " + conversationResultsInstance.LastRelationChange);

                       MBTextManager.SetTextVariable("SMALL_TALK_RESPONSE", tempString);
                       return true;
                   },
                   null,
                   100
                   );
            else if (npcResponse == "SmallTalkObserve")
                game.AddDialogLine(
                  "SmallTalkResponse",
                  npcResponse,
                  "lord_pretalk",
                  "{SMALL_TALK_RESPONSE}",
                  delegate
                  {

                      // The observe reply reads the value the same way as the other branches.
                      string tempString = GetObserveResponse(conversationResultsInstance.LastRelationChange);
                      LetsLog.WriteToLog("reply is using = " + conversationResultsInstance.LastRelationChange);

                      MBTextManager.SetTextVariable("SMALL_TALK_RESPONSE", tempString);
                      return true;
                  },
                  null,
                  100
                  );
            else
                game.AddDialogLine(
                 "SmallTalkResponse",
                 npcResponse,
                 "lord_pretalk",
                 "{SMALL_TALK_RESPONSE}",
                 delegate
                 {

                     // Any token not matched above falls back to the entertain replies.
                     string tempString = GetEntertainResponse(conversationResultsInstance.LastRelationChange);
                     LetsLog.WriteToLog("reply is using = " + conversationResultsInstance.LastRelationChange);

                     MBTextManager.SetTextVariable("SMALL_TALK_RESPONSE", tempString);
                     return true;
                 },
                 null,
                 100
                 );
        }


        /// <summary>
        /// Maps a relation change to one of five tiers: below -6 is harsh, -6 to -3 reject, -2 to 1
        /// indifferent, 2 to 5 enjoy, and 6 or more loved. For example, -6 fails the first test and
        /// passes relationChange &lt; -2, giving the reject text.
        /// </summary>
        private string GetEntertainResponse(int relationChange)
        {

            string text = "{=small_talk_update}Update?";


            string storyHarsh = "{=small_talk_story_harsh}Aye, you charlatan, I don't need to hear your terrible, tall tales![rf:very_negative, rb:very_negative]";
            string storyReject = "{=small_talk_story_reject}That's it? I am a busy {?CONVERSATION_NPC.GENDER}woman{?}man{\\?}, next time it better be important.[rf:negative, rb:negative]";
            string storyIndifferent = "{=small_talk_story_indifferent}Thanks... for sharing, I guess..[rf:unsure, rb:unsure]";
            string storyEnjoy = "{=small_talk_story_enjoy}Ha! Thank you, certainly worth a minute of my time.[rf:positive, rb:positive]";
            string storyLoved = "{=small_talk_story_loved}{PLAYER.NAME}, you Legend! Thank you for putting a smile on my face![rf:very_positive_ag, rb:very_positive]";
            string oops = "{=small_talk_oops}Sorry, I wasn't listening.";

            LetsLog.WriteToLog("Lord response should be = " + relationChange);

            // The tests run from the lowest threshold upward, so each branch needs only an upper
            // bound, and the first test that passes decides the text.
            if (relationChange < -6)
            {
                text = storyHarsh;
            }
            else if (relationChange < -2)
            {
                text = storyReject;
            }
            else if (relationChange < 2)
            {
                // For example, 1 passes here and gives the indifferent text, while 2 falls through
                // to the next test.
                text = storyIndifferent;
            }
            else if (relationChange < 6)
            {
                text = storyEnjoy;
            }
            else if (6 <= relationChange)
            {
                text = storyLoved;
            }
            else
            {
                text = oops;
            }
            return text;
        }
        /// <summary>
        /// Uses the same thresholds and test order as GetEntertainResponse; only the texts differ.
        /// </summary>
        private string GetInsultResponse(int relationChange)
        {

            string text = "{=small_talk_update}Update?";

            string insultHarsh = "{=small_talk_insult_harsh}You bastard! You better watch your tongue.[rf:very_negative, rb:very_negative]";
            string insultReject = "{=small_talk_insult_reject}Think you're clever, eh?[rf:negative, rb:negative]";
            string insultIndifferent = "{=small_talk_insult_indifferent}You're a strange one, eh?[rf:unsure, rb:unsure]";
            string insultEnjoy = "{=small_talk_insult_enjoy}Thanks for the laugh, churl![rf:positive, rb:positive]";
            string insultLoved = "{=small_talk_insult_loved}Hahahaha, what a twat you are![rf:very_positive_ag, rb:very_positive]";
            string oops = "{=small_talk_oops}Sorry, I wasn't listening.";

            LetsLog.WriteToLog("Lord response should be = " + relationChange);

            // For example, -7 is the largest value that gets the harsh insult.
            if (relationChange < -6)
            {
                text = insultHarsh;
            }
            else if (relationChange < -2)
            {
                text = insultReject;
            }
            else if (relationChange < 2)
            {
                text = insultIndifferent;
            }
            else if (relationChange < 6)
            {
                // For example, 5 is the largest value that still gets the enjoy text; 6 moves on
                // to loved.
                text = insultEnjoy;
            }
            else if (6 <= relationChange)
            {
                text = insultLoved;
            }
            else
            {
                text = oops;
            }
            return text;

        }

        /// <summary>
        /// Uses the same tier boundaries as the other response pickers, so a change in one table
        /// must be copied to the others to keep the replies consistent.
        /// </summary>
        private string GetComplimentResponse(int relationChange)
        {

            string text = "{=small_talk_update}Update?";

            string complimentHarsh = "{=small_talk_compliment_harsh}Stop your groveling this instant![rf:very_negative, rb:very_negative]";
            string complimentReject = "{=small_talk_compliment_reject}And this is what you interrupted me to say?[rf:negative, rb:negative]";
            string complimentIndifferent = "{=small_talk_compliment_indifferent}I see.[rf:unsure, rb:unsure]";
            string complimentEnjoy = "{=small_talk_compliment_enjoy}Thank you for the kind words.[rf:positive, rb:positive]";
            string complimentLoved = "{=small_talk_compliment_loved}Thank you! That means a lot, truly.[rf:very_positive_ag, rb:very_positive]";
            string oops = "{=small_talk_oops}Sorry, I wasn't listening.";

            LetsLog.WriteToLog("Lord response should be = " + relationChange);

            if (relationChange < -6)
            {
                text = complimentHarsh;
            }
            else if (relationChange < -2)
            {
                // For example, -3 passes here and gives the reject text, while -2 falls through to
                // indifferent.
                text = complimentReject;
            }
            else if (relationChange < 2)
            {
                text = complimentIndifferent;
            }
            else if (relationChange < 6)
            {
                text = complimentEnjoy;
            }
            else if (6 <= relationChange)
            {
                text = complimentLoved;
            }
            else
            {
                text = oops;
            }
            return text;
        }

        /// <summary>
        /// Uses the same tiers as the other pickers; the loved text chooses miss or sir through the
        /// PLAYER.GENDER conditional inside the string.
        /// </summary>
        private string GetFlirtResponse(int relationChange)
        {

            string text = "{=small_talk_update}Update?";

            string flirtHarsh = "{=small_talk_flirt_harsh}Ugh! Keep your strange thoughts to yourself![rf:very_negative, rb:very_negative]";
            string flirtReject = "{=small_talk_flirt_reject}Please don't. Save your flirting for somebody else.[rf:negative, rb:negative]";
            string flirtIndifferent = "{=small_talk_flirt_indifferent}Right. Thank you, but if there's nothing else I have other tasks that require my attention.[rf:unsure, rb:unsure]";
            string flirtEnjoy = "{=small_talk_flirt_enjoy}Oh, aren't you charming. Don't be a stranger.[rf:positive, rb:positive]";
            string flirtLoved = "{=small_talk_flirt_loved}That silver tongue is going to get you into trouble, {?PLAYER.GENDER}miss{?}sir{\\?}. I hope we get to see more of one another.[rf:very_positive_ag, rb:very_positive]";
            string oops = "{=small_talk_oops}Sorry, I wasn't listening.";

            LetsLog.WriteToLog("Lord response should be = " + relationChange);

            if (relationChange < -6)
            {
                text = flirtHarsh;
            }
            else if (relationChange < -2)
            {
                text = flirtReject;
            }
            else if (relationChange < 2)
            {
                // For example, 0 gives the indifferent flirt text.
                text = flirtIndifferent;
            }
            else if (relationChange < 6)
            {
                text = flirtEnjoy;
            }
            else if (6 <= relationChange)
            {
                text = flirtLoved;
            }
            else
            {
                text = oops;
            }
            return text;
        }

        /// <summary>
        /// Uses the same five tiers for observations; for example, 6 fails every lower test and
        /// reaches the loved branch.
        /// </summary>
        private string GetObserveResponse(int relationChange)
        {

            string text = "{=small_talk_update}Update?";

            string observeHarsh = "{=small_talk_observe_harsh}That's one of the most innane things I have ever heard.[rf:very_negative, rb:very_negative]";
            string observeReject = "{=small_talk_observe_reject}What are you rambling about?[rf:negative, rb:negative]";
            string observeIndifferent = "{=small_talk_observe_indifferent}Huh? Sure, if you say so.[rf:unsure, rb:unsure]";
            string observeEnjoy = "{=small_talk_observe_enjoy}Interesting, I've never thought much about it.[rf:positive, rb:positive]";
            string observeLoved = "{=small_talk_observe_loved}Facinating! I might lose sleep thinking about it now.[rf:very_positive_ag, rb:very_positive]";
            string oops = "{=small_talk_oops}Sorry, I wasn't listening.";

            LetsLog.WriteToLog("Lord response should be = " + relationChange);

            if (relationChange < -6)
            {
                text = observeHarsh;
            }
            else if (relationChange < -2)
            {
                text = observeReject;
            }
            else if (relationChange < 2)
            {
                // For example, -2 is the lowest value that gives the indifferent text here.
                text = observeIndifferent;
            }
            else if (relationChange < 6)
            {
                text = observeEnjoy;
            }
            else if (6 <= relationChange)
            {
                text = observeLoved;
            }
            else
            {
                text = oops;
            }
            return text;
        }
    }
}
