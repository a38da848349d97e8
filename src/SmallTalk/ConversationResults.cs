/*
 * Turns a small-talk choice into a relation change between the player and another hero. Each
 * action method builds an integer score from the two heroes' traits, attributes and current
 * relation, plus the romance model for flirting. It passes that score and the player's Charm skill
 * to GetCharmModifier, which may randomly shrink a positive score or raise a negative one, and
 * floors it at -5. The method applies the outcome through ChangeRelationAction, stores it in
 * lastRelationChange, logs it and returns it. Insulted instead doubles the result and applies it
 * as a loss.
 */
using System;
using TaleWorlds.Core;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.CharacterDevelopment;

namespace SmallTalk
{
    public class ConversationResults
    {
        /// <summary>
        /// Read-only view of the signed amount the most recent action applied; it is 0 until any
        /// action has run on this instance, and each later call overwrites it.
        /// </summary>
        public int LastRelationChange
        { get => lastRelationChange; }
        int lastRelationChange = 0;
        /// <summary>
        /// Story score: an intelligence-gap offset, plus the player's Valor lead over the
        /// recipient, minus twice the player's Honor, plus the relation tier. E.g. Intelligence 5
        /// and 4 (gap 1, +2), Valor 1 and 0 (+1), Honor 1 (-2) and relation 20 (+1) give 2 before
        /// the charm roll.
        /// </summary>
        public int ToldStory(Hero player, Hero recipient)
        {
            int relation = player.GetRelation(recipient);
            // The absolute gap in intelligence, e.g. 7 and 3 give 4.
            int intelligenceDifference = Math.Abs(player.GetAttributeValue(DefaultCharacterAttributes.Intelligence) - recipient.GetAttributeValue(DefaultCharacterAttributes.Intelligence));
            // The offset drops by one for every two points of gap: gaps 0-1 give +2, 2-3 give +1,
            // 4-5 give 0, 6-7 give -1, and 8 or more give -2. Every branch adds the Valor
            // difference.
            int otherScreening = 0;
            if (intelligenceDifference < 2)
            {
                otherScreening = 2 + player.GetTraitLevel(DefaultTraits.Valor) - recipient.GetTraitLevel(DefaultTraits.Valor);
            }
            else if (intelligenceDifference < 4)
            {
                otherScreening = 1 + player.GetTraitLevel(DefaultTraits.Valor) - recipient.GetTraitLevel(DefaultTraits.Valor);
            }
            else if (intelligenceDifference < 6)
            {
                otherScreening = player.GetTraitLevel(DefaultTraits.Valor) - recipient.GetTraitLevel(DefaultTraits.Valor);
            }
            else if (intelligenceDifference < 8)
            {
                otherScreening = -1 + player.GetTraitLevel(DefaultTraits.Valor) - recipient.GetTraitLevel(DefaultTraits.Valor);
            }
            else
                otherScreening = -2 + player.GetTraitLevel(DefaultTraits.Valor) - recipient.GetTraitLevel(DefaultTraits.Valor);
            int charmEff = player.GetSkillValue(DefaultSkills.Charm);
            int relTier;
            // Relation tier: below 10 gives -1, above 10 gives +1, and only a relation of exactly
            // 10 gives 0. Every action except Insulted uses this same split.
            if (relation < 10)
            {
                relTier = -1;
            }
            else if (relation > 10)
            {
                relTier = 1;
            }
            else
                relTier = 0;
            int traitsRelation = -(player.GetTraitLevel(DefaultTraits.Honor) * 2) + relTier + otherScreening;

            // This is the amount actually applied and returned, after the charm roll and the -5
            // floor.
            int relToApply = GetCharmModifier(traitsRelation, charmEff);
            ChangeRelationAction.ApplyRelationChangeBetweenHeroes(player, recipient, relToApply, true);
            lastRelationChange = relToApply;

            LetsLog.WriteToLog("Story = " + relToApply);



            return relToApply;
        }

        /// <summary>
        /// Jest score: twice a cunning term, plus one, plus the five-trait distance, plus the
        /// relation tier. Here heroes who differ more in traits score higher, while in Observed and
        /// Complimented the distance lowers the score.
        /// </summary>
        public int Jested(Hero player, Hero recipient)
        {
            int relation = player.GetRelation(recipient);
            // The sum of absolute gaps over five traits, so higher means less alike and it is never
            // negative.
            int traitDistance = Math.Abs(player.GetTraitLevel(DefaultTraits.Mercy) - recipient.GetTraitLevel(DefaultTraits.Mercy)) + Math.Abs(player.GetTraitLevel(DefaultTraits.Generosity) - recipient.GetTraitLevel(DefaultTraits.Generosity)) + Math.Abs(player.GetTraitLevel(DefaultTraits.Honor) - recipient.GetTraitLevel(DefaultTraits.Honor)) + Math.Abs(player.GetTraitLevel(DefaultTraits.Valor) - recipient.GetTraitLevel(DefaultTraits.Valor)) + Math.Abs(player.GetTraitLevel(DefaultTraits.Calculating) - recipient.GetTraitLevel(DefaultTraits.Calculating));
            int charmEff = player.GetSkillValue(DefaultSkills.Charm);
            int relTier;
            if (relation < 10)
            {
                relTier = -1;
            }
            else if (relation > 10)
            {
                relTier = 1;
            }
            else
                relTier = 0;
            int cunning;
            // The ladder yields Cunning minus 5, held between -5 and +5: 0 or less gives -5, 5
            // gives 0, and 10 or more gives +5.
            int cunningCount = player.GetAttributeValue(DefaultCharacterAttributes.Cunning);
            if (cunningCount <= 0)
                cunning = -5;
            else if (cunningCount <= 1)
                cunning = -4;
            else if (cunningCount <= 2)
                cunning = -3;
            else if (cunningCount <= 3)
                cunning = -2;
            else if (cunningCount <= 4)
                cunning = -1;
            else if (cunningCount <= 5)
                cunning = 0;
            else if (cunningCount <= 6)
                cunning = 1;
            else if (cunningCount <= 7)
                cunning = 2;
            else if (cunningCount <= 8)
                cunning = 3;
            else if (cunningCount <= 9)
                cunning = 4;
            else
                cunning = 5;
            if (charmEff > 200)
            {
                cunning += 2;
            }
            else if (charmEff > 100)
            {
                cunning += 1;
            }
            // Charm is added to cunning before doubling, so Charm over 100 is worth +2 and over
            // 200 is worth +4. E.g. Cunning 7 (2), Charm 150 (3), trait distance 2 and relation 5
            // (tier -1) give 6 + 3 - 1 = 8.
            int traitsRelation = (cunning * 2) + (1 + traitDistance) + relTier;

            int relToApply = GetCharmModifier(traitsRelation, charmEff);
            ChangeRelationAction.ApplyRelationChangeBetweenHeroes(player, recipient, relToApply, true);
            lastRelationChange = relToApply;

            LetsLog.WriteToLog("Jested = " + relToApply);



            return relToApply;
        }

        /// <summary>
        /// Boast score uses only the player's own Valor and Honor, each worth two points per level,
        /// plus the relation tier; the recipient's traits play no part. E.g. Valor 1, Honor 0 and
        /// relation 10 give 2.
        /// </summary>
        public int Boasted(Hero player, Hero recipient)
        {
            int relation = player.GetRelation(recipient);
            int charmEff = player.GetSkillValue(DefaultSkills.Charm);
            int relTier;
            if (relation < 10)
            {
                relTier = -1;
            }
            else if (relation > 10)
            {
                relTier = 1;
            }
            else
                relTier = 0;
            int traitsRelation = (player.GetTraitLevel(DefaultTraits.Valor) * 2) + (player.GetTraitLevel(DefaultTraits.Honor) * 2) + relTier;


            int relToApply = GetCharmModifier(traitsRelation, charmEff);
            ChangeRelationAction.ApplyRelationChangeBetweenHeroes(player, recipient, relToApply, true);
            lastRelationChange = relToApply;

            LetsLog.WriteToLog("Boasted = " + relToApply);



            return relToApply;
        }

        public int Flirted(Hero player, Hero recipient)
        {
            int relation = player.GetRelation(recipient);
            int charmEff = player.GetSkillValue(DefaultSkills.Charm);
            int relTier;
            if (relation < 10)
            {
                relTier = -1;
            }
            else if (relation > 10)
            {
                relTier = 1;
            }
            else
                relTier = 0;
            int attractionLevel = Campaign.Current.Models.RomanceModel.GetAttractionValuePercentage(recipient, player); // attraction level from 0 to 100
            int attraction;
            // The bands are uneven. Everything from 41 to 60 is neutral and low attraction costs
            // at most 7, while the top bands climb to +15 above 90 and +20 above 95.
            if (attractionLevel <= 5)
                attraction = -7;
            else if (attractionLevel <= 10)
                attraction = -6;
            else if (attractionLevel <= 15)
                attraction = -5;
            else if (attractionLevel <= 20)
                attraction = -4;
            else if (attractionLevel <= 25)
                attraction = -3;
            else if (attractionLevel <= 30)
                attraction = -2;
            else if (attractionLevel <= 40)
                attraction = -1;
            else if (attractionLevel <= 60)
                attraction = 0;
            else if (attractionLevel <= 70)
                attraction = 2;
            else if (attractionLevel <= 75)
                attraction = 3;
            else if (attractionLevel <= 80)
                attraction = 5;
            else if (attractionLevel <= 85)
                attraction = 7;
            else if (attractionLevel <= 90)
                attraction = 9;
            else if (attractionLevel <= 95)
                attraction = 15;
            else
                attraction = 20;
            int socialAwkwardness;
            if (player.IsFemale == recipient.IsFemale)
            {
                socialAwkwardness = 5;
            }
            else
                socialAwkwardness = 0;
            // A 5-point penalty applies when both heroes share the same IsFemale value. E.g.
            // attraction 72 (+3), relation 25 (+1) and different sexes give 4. The same pair with
            // the same sex scores -1, which the charm roll can only raise to 0.
            int traitsRelation = relTier + attraction - socialAwkwardness;


            int relToApply = GetCharmModifier(traitsRelation, charmEff);
            ChangeRelationAction.ApplyRelationChangeBetweenHeroes(player, recipient, relToApply, true);
            lastRelationChange = relToApply;

            LetsLog.WriteToLog("Flirted = " + relToApply);



            return relToApply;
        }

        public int Observed(Hero player, Hero recipient)
        {
            int relation = player.GetRelation(recipient);
            int traitDistance = Math.Abs(player.GetTraitLevel(DefaultTraits.Mercy) - recipient.GetTraitLevel(DefaultTraits.Mercy)) + Math.Abs(player.GetTraitLevel(DefaultTraits.Generosity) - recipient.GetTraitLevel(DefaultTraits.Generosity)) + Math.Abs(player.GetTraitLevel(DefaultTraits.Honor) - recipient.GetTraitLevel(DefaultTraits.Honor)) + Math.Abs(player.GetTraitLevel(DefaultTraits.Valor) - recipient.GetTraitLevel(DefaultTraits.Valor)) + Math.Abs(player.GetTraitLevel(DefaultTraits.Calculating) - recipient.GetTraitLevel(DefaultTraits.Calculating));
            int charmEff = player.GetSkillValue(DefaultSkills.Charm);
            int relTier;
            if (relation < 10)
            {
                relTier = -1;
            }
            else if (relation > 10)
            {
                relTier = 1;
            }
            else
                relTier = 0;
            int insight;
            int intelligenceCount = player.GetAttributeValue(DefaultCharacterAttributes.Intelligence);
            int calculated = player.GetTraitLevel(DefaultTraits.Calculating);
            // Insight is half of Intelligence by integer division, so 5 gives 2, shifted by
            // Calculating: level 2 adds 1, level 1 adds nothing, and levels 0, -1 and -2 subtract
            // 1, 2 and 3. Any other level sets insight to 0.
            if (calculated == 2)
                insight = (intelligenceCount / 2) + 1;
            else if (calculated == 1)
                insight = (intelligenceCount / 2);
            else if (calculated == 0)
                insight = (intelligenceCount / 2) - 1;
            else if (calculated == -1)
                insight = (intelligenceCount / 2) - 2;
            else if (calculated == -2)
                insight = (intelligenceCount / 2) - 3;
            else
                insight = 0;
            // Both penalties apply when intelligence is 2 or less, giving -2 in total; at 3 only the
            // first applies.
            if (intelligenceCount < 4)
                insight -= 1;
            if (intelligenceCount <= 2)
                insight -= 1;
            // Calculating counts twice, once directly and once through insight. E.g. Intelligence
            // 5, Calculating 1 (insight 2), trait distance 3 and relation 5 give 1 + 2 - 1 - 1 =
            // 1.
            int traitsRelation = calculated + insight + ((-traitDistance) + 2) + relTier;

            int relToApply = GetCharmModifier(traitsRelation, charmEff);
            ChangeRelationAction.ApplyRelationChangeBetweenHeroes(player, recipient, relToApply, true);
            lastRelationChange = relToApply;

            LetsLog.WriteToLog("Observed = " + relToApply);



            return relToApply;
        }

        public int Complimented(Hero player, Hero recipient)
        {
            int relation = player.GetRelation(recipient);
            int traitDistance = Math.Abs(player.GetTraitLevel(DefaultTraits.Mercy) - recipient.GetTraitLevel(DefaultTraits.Mercy)) + Math.Abs(player.GetTraitLevel(DefaultTraits.Generosity) - recipient.GetTraitLevel(DefaultTraits.Generosity)) + Math.Abs(player.GetTraitLevel(DefaultTraits.Honor) - recipient.GetTraitLevel(DefaultTraits.Honor)) + Math.Abs(player.GetTraitLevel(DefaultTraits.Valor) - recipient.GetTraitLevel(DefaultTraits.Valor)) + Math.Abs(player.GetTraitLevel(DefaultTraits.Calculating) - recipient.GetTraitLevel(DefaultTraits.Calculating));
            int charmEff = player.GetSkillValue(DefaultSkills.Charm);
            int relTier;
            if (relation < 10)
            {
                relTier = -1;
            }
            else if (relation > 10)
            {
                relTier = 1;
            }
            else
                relTier = 0;
            // A trait distance above five pushes this score down. E.g. Honor 1, distance 2 and
            // relation 15 give 2 + 3 + 1 = 6.
            int traitsRelation = (player.GetTraitLevel(DefaultTraits.Honor) * 2) + ((5 - traitDistance)) + relTier;

            int relToApply = GetCharmModifier(traitsRelation, charmEff);
            ChangeRelationAction.ApplyRelationChangeBetweenHeroes(player, recipient, relToApply, true);
            lastRelationChange = relToApply;

            LetsLog.WriteToLog("Complimented = " + relToApply);



            return relToApply;
        }

        public int Insulted(Hero player, Hero recipient)
        {
            int relation = player.GetRelation(recipient);
            int charmEff = player.GetSkillValue(DefaultSkills.Charm);
            // These tiers run the other way from the other actions, so the worse the current
            // relation, the larger the loss: below 10 gives 2, exactly 10 gives 1, and above 10
            // gives 0.
            int relTier;
            if (relation < 10)
            {
                relTier = 2;
            }
            else if (relation > 10)
            {
                relTier = 0;
            }
            else
                relTier = 1;
            // Each level of Mercy takes two points off the insult, and negative Mercy adds to it.
            int traitsRelation = (-(player.GetTraitLevel(DefaultTraits.Mercy) * 2)) + relTier;

            int minBadness = 1;
            // The charm result is raised to at least 1 and then doubled, so the loss is always
            // even and at least 2. E.g. Mercy -1 and relation 5 give 4; a roll that cuts this to 1
            // costs 2, and a successful charm keeps it at 4, costing 8.
            int relToApply = 2 * Math.Max(GetCharmModifier(traitsRelation, charmEff), minBadness);
            ChangeRelationAction.ApplyRelationChangeBetweenHeroes(player, recipient, -relToApply, true);
            lastRelationChange = -relToApply;

            // The log shows the positive size of the loss, while the field and the return value
            // carry the minus sign.
            LetsLog.WriteToLog("Insulted = " + relToApply);



            return -relToApply;
        }
        /// <summary>
        /// Brains and charisma affect relation. Proper social combinations usually yield the best results. Charm both decreases magnitude and has a chance to lead to disaster or success. Decrease attempts the player is bad at.
        /// </summary>
        public int GetCharmModifier(int traitsRelation, int charm)
        {
            // A new Random is built on each call, and a single draw decides charm. Charm succeeds
            // with a chance of Charm / 400, so Charm 100 succeeds about a quarter of the time and
            // 400 or more always does. Scores of 0 and 1 skip both branches.
            Random rnd = new Random();
            double charmSuccess = rnd.NextDouble();
            if (traitsRelation > 1)
            {
                if (charmSuccess > charm / 400.0)
                {
                    // If charm fails, a positive score loses a random 1 up to its own value. E.g.
                    // 4 becomes 0, 1, 2 or 3 with equal chance.
                    int charmRelReduce = rnd.Next(1, traitsRelation + 1);
                    traitsRelation -= charmRelReduce;
                }
            }
            else if (traitsRelation < 0)
            {
                if (charmSuccess < (charm / 400.0))
                {
                    traitsRelation += 1;
                }
            }
            // Negative results are floored at -5 after the one-point nudge, while positive results
            // have no ceiling. E.g. -8 with charm success becomes -7 and then -5.
            if (traitsRelation < -5)
            {
                traitsRelation = -5;
            }
            return traitsRelation;
        }
    }
}
