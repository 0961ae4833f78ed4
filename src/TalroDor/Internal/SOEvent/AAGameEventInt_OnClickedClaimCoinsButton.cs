using UnityEngine;
using TalraTia.Tech;
namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// An empty int event subtype, kept as its own asset type.
    /// </summary>
    public class AAGameEventInt_OnClickedClaimCoinsButton : AAGameEventInt
    {
    }
}
