/*
 * Asset that groups the guaranteed prize, the pool of general prizes drawn at random, and a
 * fallback default prize.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Chest Room Config", menuName = "TalraTia/New Chest Room Config", order =1)]
public class ChestRoomPrizeConfig : ScriptableObject
{
    public ChestRoomPrize _GuaranteedPrize;
    public ChestRoomPrize[] _GeneralPrizes;
    public ScriptableObject[] _InGamePrizes;
    public ScriptableObject _DefaultPrize;
}
