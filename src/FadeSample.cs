/*
 * Empty MonoBehaviour; adding it to an object adds no behaviour.
 */
using UnityEngine;

public class FadeSample : MonoBehaviour
{

}
