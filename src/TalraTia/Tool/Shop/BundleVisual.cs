/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace TalraTia.Tool.Shop {

public class BundleVisual : MonoBehaviour { }

}
