/*
 * The home-screen button of the wheel of fortune: a click opens the "WheelOfFortune" module.
 */
namespace TalraTia.Tool.Shop
{
    public class ButtonWOF : RVModuleButton
    {
        public void ShowWheelOfFortune()
        {
            ShowModule("WheelOfFortune");
        }
    }
}
