/*
 * Gives the hovering skin its slowed fall. Each DoUpdate reads the player's rigidbody velocity and
 * moves a small state machine through Rise, GetReadyToFloat, Float and Fall. While floating, it
 * hands the player a velocity change that scales horizontal and downward speed. Nothing runs
 * unless one of the two skin-gameplay test flags was set when Awake ran, and Awake needs
 * GameManager.instance and its player to exist already.
 */
using System.IO.Compression;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;
using TMPro;
using TalroDor.DrawClimber;
using TalroDor.Internal;

public class Helicopter : MonoBehaviour
{
    [SerializeField]
    GlobalFloat m_DownWardSpeedMax;
    [SerializeField]
    GlobalFloat m_DownWardSpeedMin;
    [SerializeField]
    GlobalFloat m_ForWardSpeedMax;
    [SerializeField]
    GlobalFloat m_FlyMaxDuration;
    [SerializeField]
    GlobalFloat m_FlyMinDuration;
    [SerializeField]
    GlobalFloat m_LegRotationSpeed;
    GameManager m_GameManager = default(GameManager);
    Player m_Player = default(Player);
    Rigidbody m_Rigidbody = default(Rigidbody);
    Animator m_Animator = default(Animator);

    bool m_IsFalling = false;
    float m_StartFallTime = -1;
    enum State { Fall, Float, Rise, GetReadyToFloat }
    State m_State = State.Rise;
    bool m_IsSkinGameplay = false;

    Vector3 velocity = default(Vector3);

    /// <summary>
    /// Setting the current state again does nothing; only a real change writes the animator flag,
    /// true in Float and false in every other state.
    /// </summary>
    State SkinState
    {
        get => m_State;
        set
        {
            if (value == m_State) { return; }
            if (value == State.Float) { m_Animator.SetBool("IsEffectActive", true); }
            else { m_Animator.SetBool("IsEffectActive", false); }
            m_State = value;
        }
    }

    void Awake()
    {
        m_GameManager = GameManager.instance;
        m_Player = m_GameManager.player;
        m_Rigidbody = m_Player.rigidBody;
        m_Animator = GetComponent<Animator>();
        m_IsSkinGameplay = ABTestHandler.instance.SkinsGameplay_ROBOT || ABTestHandler.instance.SkinsGameplay_HELICO;

    }

    public void DoUpdate()
    {
        if (!m_IsSkinGameplay) { return; }

        m_Player.speedRatioMultiplier *= m_LegRotationSpeed.value;

        // Any upward velocity returns to Rise and clears the fall timer, so the next fall starts a
        // fresh hover window.
        if (m_Rigidbody.velocity.y > 0 && SkinState != State.Rise)
        {
            SkinState = State.Rise;
            m_StartFallTime = -1;
            return;
        }

        if (m_Rigidbody.velocity.y < -0.6f)
        {
            if (SkinState == State.Rise)
            {
                SkinState = State.GetReadyToFloat;
                // The fall timer starts on the first fast-falling frame after Rise, and
                // GetReadyToFloat holds until flyMinDuration has passed.
                m_StartFallTime = Time.time;
            }
            float flyMaxDuration = m_FlyMaxDuration.value;
            float flyMinDuration = m_FlyMinDuration.value;
            float deltaTime = Time.time - m_StartFallTime;
            // The float branch only runs while deltaTime is at most flyMaxDuration, so the ratio
            // stays between 0 and 0.5; 1 second into a 2 second maximum gives 0.25, a quarter of
            // the way through each Lerp.
            float hoveringRatio = deltaTime / flyMaxDuration * 0.5f;
            if (deltaTime > flyMaxDuration)
            {
                // Past the maximum, Fall keeps the velocity untouched until it turns upward again.
                SkinState = State.Fall;
                return;
            }
            if (deltaTime > flyMinDuration)
            {
                SkinState = State.Float;
                velocity = new Vector3(
                     m_Rigidbody.velocity.x * Mathf.Lerp(1f, m_ForWardSpeedMax.value, hoveringRatio),
                     m_Rigidbody.velocity.y * Mathf.Lerp(m_DownWardSpeedMax.value, m_DownWardSpeedMin.value, hoveringRatio),
                     m_Rigidbody.velocity.z
                     );
                // Passes the difference between the target and current velocity, so x and y head
                // to their scaled values and the z part is always zero.
                m_Player.ChangeVelocity(new Vector3(velocity.x - m_Rigidbody.velocity.x, velocity.y - m_Rigidbody.velocity.y, velocity.z - m_Rigidbody.velocity.z));
            }
        }
    }
}
