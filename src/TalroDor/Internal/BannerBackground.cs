/*
 * The background object laid behind the banner ad; AdsManager holds a reference to it.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class BannerBackground : MonoBehaviour
    {
    }
}
