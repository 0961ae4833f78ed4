/*
 * How a skin of the SkinParameter catalogue is obtained: opened from a chest of the chest room,
 * through rewarded videos, or bought with currency on the shop's coin grid.
 */
public enum SkinType
{
    CHEST,
    RV,
    Currency
}
