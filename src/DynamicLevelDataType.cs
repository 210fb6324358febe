/*
 * Plain enums for challenge kinds, accessory and gear categories, level groups and level tags;
 * several carry explicit values that do not follow declaration order.
 */
using UnityEngine;

public enum ChallengeType
{
    Finish,
    AllCoins,
    ParTime,
    FirstAttempt
}

/// <summary>
/// Glasses is 10 while Bodies and Faces, declared after it, are 2 and 3.
/// </summary>
public enum AccessoryCategory
{
    Hats = 1,
    Glasses = 10,
    Bodies = 2,
    Faces = 3
}

public enum GearCategoryType
{
    HeadWear,
    FaceWear,
    BallWear
}

public enum LevelGroup
{
    New = 0,
    Easy = 1,
    Medium = 10,
    Hard = 20,
    NewEasy = 31,
    NewMedium = 32,
    NewHard = 33
}

/// <summary>
/// DoNotList is 5 though declared before QuickRace; Start through End take 50 to 54.
/// </summary>
public enum LevelTag
{
    HandMade = 0,
    Tricky = 1,

    DoNotList = 5,
    QuickRace = 2,
    Race = 3,
    Endurance = 4,

    Generated = 6,
    Random = 7,

    Start = 50,
    Fast = 51,
    Balanced = 52,
    Slow = 53,
    End = 54
}
