/*
 * Upgrade button that uses UpgradeButton's behaviour unchanged, adding no members.
 */
namespace TalroDor.Internal{
public class SpeedUpgradeButton : UpgradeButton
{
}
}
