/*
 * Declares a component whose only member is the public flag generateLightmapUV, which nothing here
 * reads.
 */
using UnityEngine;


public class SimpleMeshCombineMaster : MonoBehaviour
{
    public bool generateLightmapUV;
}
