namespace AlleRen.Reward
{
    /// <summary>What a daily challenge counts; the names are its save and translation keys.</summary>
    public enum MISSION_TYPE { PLAY_XXX_LEVELS, UNLOCK_XXX_SKINS, UNLOCK_XXX_CHOREOGRAPHY }

    public interface IShopItem { }

    public interface IInfoItem { }
}
