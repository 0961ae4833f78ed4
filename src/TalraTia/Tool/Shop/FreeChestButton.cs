/*
 * The home-screen button of the free chest: a click opens the "FreeChest" module.
 */
namespace TalraTia.Tool.Shop
{
    public class FreeChestButton : RVModuleButton
    {
        public void ShowFreeChest()
        {
            ShowModule("FreeChest");
        }
    }
}
