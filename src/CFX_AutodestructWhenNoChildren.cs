/*
 * Declares nothing of its own, so it behaves exactly as AAParticleSystem.
 */
using UnityEngine;

public class CFX_AutodestructWhenNoChildren : AAParticleSystem
{
}
