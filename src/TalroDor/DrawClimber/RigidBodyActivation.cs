/*
 * Keeps an object frozen, with every collider a trigger, until something outside the Default and
 * Ground layers enters, then hands it to physics. Awake removes each child rigidbody and records
 * its GameObject and mass, leaving the root body kinematic. On activation the child bodies are
 * rebuilt with their saved masses, or the root turns dynamic if there were none. The colliders
 * turn solid, and a haptic plays if the parent Level reports the player. isActive makes this
 * happen once.
 */
using System.Collections.Generic;
using UnityEngine;
using TalroDor.Internal;

namespace TalroDor.DrawClimber
{
    public class RigidbodyActivation : MonoBehaviour
    {
        public Rigidbody rigidbody = null;

        public HAPTIC_STRENGTH hapticStrength = HAPTIC_STRENGTH.NONE;

        /// <summary>
        /// massList[i] is the mass of the rigidbody removed from gameObjectList[i]; the two lists
        /// always grow together.
        /// </summary>
        private Collider[] colliderList = new Collider[0];
        private Rigidbody[] rigidbodyList = new Rigidbody[0];

        private List<GameObject> gameObjectList = new List<GameObject>();
        private List<float> massList = new List<float>();

        private bool isActive = false;
        private bool isPlayer = false;

        /// <summary>
        /// To avoid triggering the rigidbody
        /// </summary>
        private int[] layersToAvoid = new int[0];

        private void Awake()
        {
            rigidbody.isKinematic = true;

            // The search includes this object's own components, so the root body is listed too and
            // skipped by the check below.
            rigidbodyList = transform.GetComponentsInChildren<Rigidbody>();

            gameObjectList = new List<GameObject>();
            massList = new List<float>();

            for(int i = 0; i < rigidbodyList.Length; i++)
            {
                if (this.rigidbody != rigidbodyList[i])
                {
                    gameObjectList.Add(rigidbodyList[i].gameObject);
                    massList.Add(rigidbodyList[i].mass);
                    // Only the mass is kept. Other rigidbody settings are lost, because new bodies
                    // are added with defaults apart from mass.
                    Destroy(rigidbodyList[i]);
                }
            }

            colliderList = transform.GetComponentsInChildren<Collider>();

            for (int i = 0; i < colliderList.Length; i++)
            {
                colliderList[i].isTrigger = true;
            }

            isActive = false;

            // NameToLayer returns -1 for an unknown layer name, and no object can be on that
            // layer.
            layersToAvoid = new int[2] 
            { 
                    LayerMask.NameToLayer("Default"),
                    LayerMask.NameToLayer("Ground"),
            };
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!isActive)
            {
                // For example, touching the ground or a Default-layer prop does nothing, while an
                // object on any other layer activates it.
                if (
                   other.gameObject.layer != layersToAvoid[0] &&
                   other.gameObject.layer != layersToAvoid[1])
                {
                    isActive = true;
                    // When child bodies exist, the root body is removed so each piece moves on its
                    // own. Otherwise the root body itself becomes dynamic.
                    if (gameObjectList.Count > 0)
                    {
                        Destroy(rigidbody);
                    }
                    else
                    {
                        rigidbody.isKinematic = false;
                    }

                    for (int i = 0; i < gameObjectList.Count; i++)
                    {
                        gameObjectList[i].AddComponent<Rigidbody>().mass = massList[i];
                    }

                    for (int i = 0; i < colliderList.Length; i++)
                    {
                        colliderList[i].isTrigger = false;
                    }

                    if (hapticStrength != HAPTIC_STRENGTH.NONE)
                    {
                        Level level = GetComponentInParent<Level>();
                        if (level)
                        {
                            // Without a Level parent, isPlayer stays false and no haptic plays.
                            isPlayer = level.GetIsPlayer();
                        }
                        if (isPlayer)
                        {
                            switch (hapticStrength)
                            {
                                case HAPTIC_STRENGTH.NONE:
                                    break;
                                case HAPTIC_STRENGTH.SELECTION:
                                    HapticHelper.Selection();
                                    break;
                                case HAPTIC_STRENGTH.LIGHT:
                                    HapticHelper.LightImpact();
                                    break;
                                case HAPTIC_STRENGTH.MEDIUM:
                                    HapticHelper.MediumImpact();
                                    break;
                                case HAPTIC_STRENGTH.HEAVY:
                                    HapticHelper.HeavyImpact();
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
}
