/*
 * Upgrade button that adds nothing to UpgradeButton's price, level and click behaviour.
 */
namespace TalroDor.Internal{
public class ArmsButton : UpgradeButton
{
}
}
