/*
 * Describes a level whose content is produced at run time. Construction marks it as generated, and
 * reset clears its saved data and rebuilds the three default challenges. generate seeds
 * RandomValvorio from DailyLevels.seed, restores the first-attempt state and sets coinCount,
 * either from binaryGenerator or from a random draw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelDefinitionGenerated : Leveldefinition
{
    public BinaryLevelGen binaryGenerator;
    /// <summary>
    /// Bounds for the coin draw, used only when binaryGenerator is null.
    /// </summary>
    public int minCoins = 15, maxCoins = 35;

    public LevelDefinitionGenerated(string _levelName, string _description)
        : base(_levelName, _description)
    {
        generated = true;
    }

    public void reset()
    {
        levelSerializeable.clear();
        initializeDefaultChallenges();
    }

    public override void initializeDefaultChallenges()
    {
        challenges = new List<StarChallenge>(3);
        //Add finish/complete level star
        challenges.Add(new StarChallenge(ChallengeType.Finish));
        //Add all coins star
        challenges.Add(new StarChallenge(ChallengeType.AllCoins));
        //Add first attempt star
        //FirstAttempt challenges use 0 to signify not-complete, and 1 to signify completed
        StarChallenge firstChallenge = new StarChallenge(ChallengeType.FirstAttempt, 0);
        challenges.Add(firstChallenge);
    }

    public void generate()
    {
        // Seeding comes first so the coin draw below follows DailyLevels.seed.
        RandomValvorio.seed = DailyLevels.seed;
        for (int i = 0; i < challenges.Count; i++)
        {
            StarChallenge challenge = challenges[i];
            if (challenge.type == ChallengeType.FirstAttempt)
            {
                // Copies the saved status into the challenge, so a saved status of 1 marks this
                // star as already completed.
                challenge.intValue = levelSerializeable.firstAttemptStatus;
            }
        }
        if (binaryGenerator != null)
        {
            Vector3 branchOffset = new Vector3(0,0,20);
            // The generator runs with instantiateObjects set to false, and only its coinCount is
            // read back here.
            binaryGenerator.instantiateObjects = false;
            binaryGenerator.generate(branchOffset, null);
            coinCount = binaryGenerator.coinCount;
        }
        else
        {
            coinCount = RandomValvorio.Range(minCoins, maxCoins);
        }
    }
}
