/*
 * Asset for one chest prize: its award type, amount, icon and guaranteed flag.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "New Chest Room Prize", menuName = "TalraTia/New Chest Room Prize", order = 2)]
public class ChestRoomPrize : ScriptableObject
{
    public ChestAwards _awardType;
    public int _Value;
    public Sprite _Icon;
    public bool _isGaranted;
}
