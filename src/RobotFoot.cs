/*
 * Detects ground under one robot foot by sphere casting every frame and raising OnFootCollision
 * with the hit. It also plays dirt and smoke particles, turned against the thrust it is given.
 * Robot calls StartFx on each hit, and Update pauses emission once no StartFx has come for
 * m_CheckActiveDelay, so the effects last only while contact keeps repeating.
 */
using System;
using System.IO.Compression;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;
using TMPro;
using TalroDor.DrawClimber;
using TalroDor.Internal;

public class RobotFoot : MonoBehaviour
{
    public Action<RaycastHit> OnFootCollision;
    float m_TimeStartFx = -1;
    /// <summary>
    /// Seconds since the last StartFx before emission is paused.
    /// </summary>
    float m_CheckActiveDelay = 0.05f;
    public float m_ColliderRadius = 0.32f;

    GameManager m_GameManager = default(GameManager);
    PlayerBase m_Player = default(PlayerBase);
    SphereCollider m_SphereCollider = default(SphereCollider);
    [SerializeField]
    ParticleSystem m_DirtSpeedFX;
    [SerializeField]
    ParticleSystem m_SmokeFX;
    /// <summary>
    /// The emission modules are cached once; writing their multiplier changes the particle system's
    /// emission rate.
    /// </summary>
    private ParticleSystem.EmissionModule m_EmitterDirt;
    private ParticleSystem.EmissionModule m_EmitterSmoke;
    [SerializeField]
    LayerMask m_CollisionLayer;

    Vector3 m_LocalWheelPos = default(Vector3);
    bool m_IsEmitting = false;
    bool m_IsSkinGameplay = false;

    void Awake()
    {
        m_SphereCollider = GetComponent<SphereCollider>();
        m_GameManager = GameManager.instance;
        m_Player = m_GameManager.player;
        m_EmitterDirt = m_DirtSpeedFX.emission;
        m_EmitterSmoke = m_SmokeFX.emission;
        m_IsSkinGameplay = ABTestHandler.instance.SkinsGameplay_ROBOT || ABTestHandler.instance.SkinsGameplay_HELICO;
        // Replaces the serialized mask with the player's ground mask.
        m_CollisionLayer = m_Player.layerMaskForGround;
    }

    private void Start()
    {
        // The collider is enabled only when skin gameplay is on.
        m_SphereCollider.enabled = m_IsSkinGameplay;
        PauseFx();
    }

    public void PauseFx()
    {
        m_EmitterDirt.rateOverTimeMultiplier = 0f;
        m_EmitterSmoke.rateOverTimeMultiplier = 0f;
        m_IsEmitting = false;
    }

    public void StartFx(Vector3 _MoveDirection)
    {
        m_TimeStartFx = Time.time;
        m_EmitterDirt.rateOverTimeMultiplier = 10f;
        m_EmitterSmoke.rateOverTimeMultiplier = 10f;
        m_IsEmitting = true;
        // Both emitters face away from the movement direction, so particles trail behind.
        m_DirtSpeedFX.transform.rotation = Quaternion.LookRotation(-_MoveDirection, Vector3.up);
        m_SmokeFX.transform.rotation = Quaternion.LookRotation(-_MoveDirection, Vector3.up);
    }

    void Update()
    {
        if (!m_IsSkinGameplay) { return; }

        var direction = m_Player.rigidBody.velocity;
        // The cast points downward and always toward positive x: a velocity of (-3,2,0) becomes
        // (3,-1,0). The cast distance equals the radius.
        direction.y = -1;
        if (direction.x < 0)
        {
            direction.x = -direction.x;
        }
        if (Physics.SphereCast(transform.position, m_ColliderRadius, direction, out RaycastHit hit, m_ColliderRadius, m_CollisionLayer))
        {
            // Fires on every frame with a hit, not just when contact begins.
            OnFootCollision?.Invoke(hit);
        }

        if (m_IsEmitting && m_TimeStartFx + m_CheckActiveDelay < Time.time)
        {
            PauseFx();
        }
    }
}
