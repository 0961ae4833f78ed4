namespace TalroDor.DrawClimber
{
    /// <summary>The kind of level object an Item is; its name is the unlock key and the text key.</summary>
    public enum ITEM_TYPE
    {
        TREADMILL,
        WATER,
        GROUND_COLLAPSE,
        SPIKES,
        BOOSTER,
        COIN_BUTTON
    }
}
