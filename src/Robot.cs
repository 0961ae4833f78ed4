/*
 * Drives the robot skin. Its two RobotFoot components report ground hits, and each hit becomes a
 * thrust direction taken from the surface normal. DoUpdate sums both legs, clamps the result and
 * applies it to the player as a velocity change. Contacts and thrusts are cleared at the end of
 * every DoUpdate, so only hits reported since the previous call count. After contact is lost, the
 * last thrust fades over a short momentum window. OnHandsCreated must run before the feet can
 * report anything.
 */
using System.IO.Compression;
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using DG.Tweening;
using DG.Tweening.Core;
using TMPro;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using UnityEngine.UI;
using System.Linq;

public class Robot : MonoBehaviour
{
    GameManager m_GameManager = default(GameManager);
    PlayerBase m_Player = default(PlayerBase);
    Vector3 m_LegsThrust = new Vector3();
    Vector3 m_RightLegThrust = new Vector3();
    Vector3 m_LeftLegThrust = new Vector3();
    RobotFoot m_RightFoot = default(RobotFoot);
    RobotFoot m_LeftFoot = default(RobotFoot);

    float m_LatestCollisionTime = -1f;
    Vector3 m_LatestThrust = new Vector3();
    /// <summary>
    /// Seconds after the last contact during which the fading thrust is still applied.
    /// </summary>
    float m_MomentumDuration = 0.2f;

    [SerializeField]
    GlobalFloat m_LegRotationSpeed;
    [SerializeField]
    GlobalFloat m_MinForwardDirection;
    [SerializeField]
    GlobalFloat m_SteepGroundSpeed;


    bool m_RightLegContact = false;
    bool m_LeftLegContact = false;
    bool AnyLegInContact { get => m_RightLegContact || m_LeftLegContact; }
    bool m_IsSkinGameplay = false;

    void Awake()
    {
        m_GameManager = GameManager.instance;
        m_Player = GetComponentInParent<PlayerBase>();
        m_IsSkinGameplay = ABTestHandler.instance.SkinsGameplay_ROBOT || ABTestHandler.instance.SkinsGameplay_HELICO;
    }

    /// <summary>
    /// Events for other players are ignored; the foot components live on the player's hand objects.
    /// </summary>
    public void OnHandsCreated(PlayerBase _playerBase)
    {
        if (_playerBase != m_Player) { return; }
        m_RightFoot = _playerBase.RightHand.GetComponent<RobotFoot>();
        m_LeftFoot = _playerBase.LeftHand.GetComponent<RobotFoot>();
        m_LeftFoot.OnFootCollision += OnLeftFootCollision;
        m_RightFoot.OnFootCollision += OnRightFootCollision;
    }

    public void OnRightFootDestroyed(bool _IsPlayer)
    {
        if (!!m_RightFoot)
        {
            // Unsubscribing before the destroy keeps the handler from firing for a removed foot.
            m_RightFoot.OnFootCollision -= OnRightFootCollision;
            Destroy(m_RightFoot.gameObject);
        }
    }

    void OnRightFootCollision(RaycastHit _Hit)
    {
        m_RightLegContact = true;
        // Crossing the normal with forward gives a direction along the surface: flat ground
        // (0,1,0) gives (1,0,0), and a slope normal of (-0.707,0.707,0) gives (0.707,0.707,0).
        // Averaging with right then tilts this forward, to (0.854,0.354,0).
        m_RightLegThrust = Vector3.Cross(_Hit.normal, Vector3.forward);
        m_RightLegThrust = (m_RightLegThrust.normalized + Vector3.right) / 2f;
        m_RightFoot.StartFx(m_RightLegThrust);
    }

    public void OnLeftFootDestroyed(bool _IsPlayer)
    {
        if (m_LeftFoot != null)
        {
            // Unsubscribing before the destroy keeps the handler from firing for a removed foot.
            m_LeftFoot.OnFootCollision -= OnLeftFootCollision;
            Destroy(m_LeftFoot.gameObject);
        }
    }

    void OnLeftFootCollision(RaycastHit _Hit)
    {
        m_LeftLegContact = true;
        m_LeftLegThrust = Vector3.Cross(_Hit.normal, Vector3.forward);
        m_LeftLegThrust = (m_LeftLegThrust.normalized + Vector3.right) / 2f;
        m_LeftFoot.StartFx(m_LeftLegThrust);
    }

    public void DoUpdate()
    {
        if (!m_IsSkinGameplay) { return; }

        m_Player.speedRatioMultiplier = m_LegRotationSpeed.value;
        m_Player.ChangeVelocityLimits(new Vector3(0, 0, 0));
        // With both legs down on flat ground the sum is (2,0,0); z is dropped so the push stays in
        // the play plane.
        m_LegsThrust = m_LeftLegThrust + m_RightLegThrust;
        m_LegsThrust.z = 0;

        // Limit Down Side
        m_LegsThrust.y = Mathf.Max(-0.2f, m_LegsThrust.y);
        // Limit Forward Side
        m_LegsThrust.x = Mathf.Max(m_MinForwardDirection.value, m_LegsThrust.x);

        // The thrust is a per-second rate, scaled by the frame's deltaTime when applied.
        float thrustForce = m_SteepGroundSpeed.value;
        if (AnyLegInContact)
        {
            m_LatestCollisionTime = Time.time;
            m_LatestThrust = m_LegsThrust;
            m_Player.ChangeVelocity(Time.deltaTime * thrustForce * m_LegsThrust);
        }
        else if (m_LatestCollisionTime > 0 && m_LatestCollisionTime + m_MomentumDuration > Time.time)
        {
            // Applies only after at least one contact and within m_MomentumDuration of it. Each
            // frame moves deltaTime*10 of the way to zero, about a sixth at 60 fps.
            m_LatestThrust = Vector3.Lerp(m_LatestThrust, Vector3.zero, Time.deltaTime * 10f);
            m_Player.ChangeVelocity(Time.deltaTime * thrustForce * m_LatestThrust);
        }
        // Resetting here means a leg must be reported again every frame to keep pushing.
        m_RightLegContact = false;
        m_LeftLegContact = false;
        m_LeftLegThrust = Vector3.zero;
        m_RightLegThrust = Vector3.zero;
    }
}
