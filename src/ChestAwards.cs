/*
 * What a ChestRoomPrize gives: base currency, which the chest animates flying to its counter, or
 * the chest room's skin (the guaranteed prize).
 */
public enum ChestAwards
{
    BaseCurrency,
    Skin
}
