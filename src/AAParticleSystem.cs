using UnityEngine;

/// <summary>A particle effect object: the ParticleSystem on it or below it.</summary>
public class AAParticleSystem : MonoBehaviour
{
}
