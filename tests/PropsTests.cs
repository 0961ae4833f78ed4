// The level props in the host's levels 3 to 6 (bridge, elevator, rolling wheel,
// falling-objects trap) and the robot and helicopter skins under their AB test.
using System.Linq;
using Host;
using Raltato;
using TalraTia.Tool.Shop;
using TalraTia.Tech.Items;
using TalroDor.DrawClimber;
using TalroDor.Internal.Spline;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Prop tests in host levels. Each one races a level, finds the prop and waits for its reaction
    /// to the racer, with no exceptions allowed. Skins are switched through the shop and a scene
    /// reload.
    /// </summary>
    public class PropsTests : EngineTest
    {
        Assets assets;

        // Level n from the boot, its race started on the session's stroke.
        GameManager Race(int level, string skinsGameplay = null, string skin = null, (float, float)[] stroke = null)
        {
            // The AB test is forced through the Boot callback, before anything reads it.
            var gm = RaceTests.Boot(level, out assets, skinsGameplay == null ? null : a => Props.Force(a, skinsGameplay));
            if (skin != null)
            {
                // The skin worn in the climbers' category, then the scene's reload that builds the level with it.
                Shop.Instance.currentlyUsedSkins[assets.Get<CategoryData>("skinShopCategory")] = Resources.Load<Skin>("Data/" + skin);
                var old = gm;
                // The level is reloaded so the player is rebuilt with the new skin. The test then
                // takes the new GameManager.
                SceneManager.LoadScene(3);
                Assert.True(Engine.RunUntil(() => GameManager.instance != old && GameManager.instance != null && GameManager.instance.level != null, 60));
                Engine.Run(3);
                gm = GameManager.instance;
            }
            RaceTests.DrawStep(gm, assets);
            RaceTests.Stroke(stroke ?? RaceTests.Curve);
            Assert.True(Engine.RunUntil(() => gm.raceIsStarted, 600));
            return gm;
        }

        /// <summary>
        /// Returns the first match among active children only, unlike One in LevelObjectsTests.
        /// </summary>
        static T In<T>(GameManager gm) where T : Component => gm.level.GetComponentInChildren<T>();

        [Fact]
        public void TheBridgeIsBuiltFromItsPlanksHingedEndToEndAndTheChainHangsOnSprings()
        {
            var gm = Race(8);
            var bridge = In<Bridge>(gm);
            var planks = bridge.objectsParent.GetComponentsInChildren<BridgePlank>();
            // Eight planks, the first at local x -3.9375. Each plank is hinged to the one before
            // it, and the first is hinged to the bridge's start body.
            Assert.Equal(8, planks.Length);
            Assert.Equal(-3.9375f, planks[0].transform.localPosition.x, 3);
            Assert.Same(bridge.bridgeBegin.GetComponent<Rigidbody>(), planks[0].joint.connectedBody);
            for (int i = 1; i < 8; i++) Assert.Same(planks[i - 1].rigidBody, planks[i].joint.connectedBody);
            // The last plank has a second hinge, to the end body. That makes 9 joints: one per
            // plank plus that extra one.
            Assert.Same(bridge.bridgeEnd.GetComponent<Rigidbody>(), planks[7].GetComponents<HingeJoint>()[1].connectedBody);
            Assert.Equal(bridge.bridgeEnd.position, planks[7].transform.position);
            Assert.Equal(9, bridge.jointsCount);
            Assert.Equal("Dark wood", planks[1].meshRenderer.material.name);

            // A joint's force spike stills its bodies on the fixed-update event once the game is on.
            var joint = bridge.joints[3];
            joint.connectedBody.velocity = Vector3.up * 5;
            joint.currentForce = Vector3.right * 2000;
            Engine.Run(12);
            // After 12 runs, the 2000 spike has stopped the connected body that was given an
            // upward speed of 5.
            Assert.Equal(Vector3.zero, joint.connectedBody.velocity);

            var links = gm.level.GetComponentInChildren<Chain>().GetComponentsInChildren<ChainObject>();
            Assert.Equal(6, links.Length);
            // All six chain links hang on springs whose connected bodies are kinematic.
            Assert.All(links, l => Assert.True(l.GetComponent<SpringJoint>().connectedBody.isKinematic));
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void ALastingForceSpikeRebuildsTheBridgeFromItsNewPlanksOnly()
        {
            // A short stroke keeps the racer on the course for the 27 spiking passes a rebuild takes.
            var bridge = In<Bridge>(Race(8, stroke: LevelObjectsTests.Poor));
            var joint = bridge.joints[3];
            // The force is set once and never cleared, so the spike lasts until the joint is
            // destroyed.
            joint.currentForce = Vector3.right * 2000;
            // A destroyed Unity object tests false. The rebuild must then yield 9 joints again,
            // all still alive.
            Assert.True(Engine.RunUntil(() => !joint, 400));
            Assert.Equal(9, bridge.jointsCount);
            Assert.All(bridge.joints, j => Assert.True(j));
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TheElevatorCarriesTheRacerUpAndGoesBackDown()
        {
            var gm = Race(9);
            var elevator = In<Elevator>(gm);
            float ground = elevator.transform.position.y;
            Assert.True(Engine.RunUntil(() => elevator.platform.position.y > ground + 3.9f, 6000));
            // At the top, the racer stands about 0.3 above the platform, to one decimal.
            Assert.Equal(elevator.platform.position.y + 0.3f, gm.player.transform.position.y, 1);
            Assert.True(Engine.RunUntil(() => elevator.platform.position.y <= ground, 600));
            // The platform goes back down without the racer, which stays more than 4 units above
            // the ground.
            Assert.True(gm.player.transform.position.y > ground + 4f);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TheWheelIsReleasedWhenTheRacerEntersAndStopsAtItsLimit()
        {
            var gm = Race(11);
            var wheel = In<RollingWheel>(gm);
            Assert.True(wheel.rigidBody.isKinematic);
            Assert.True(Engine.RunUntil(() => !wheel.rigidBody.isKinematic, 6000));
            var spokes = wheel.GetComponentInChildren<MeshBender>();
            Assert.Null(spokes.GetComponent<Rigidbody>());
            // The spokes have no Rigidbody before the release. One is added later, after the wheel
            // is freed.
            Assert.True(Engine.RunUntil(() => spokes.GetComponent<Rigidbody>() != null, 600));
            // Euler angles read back in the 0 to 360 range, so the door's 270 is checked as -90.
            Assert.Equal(-90f, wheel.wheelDoor.transform.localEulerAngles.z - 360f, 1);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TheTrapsBodiesFallOnTheRacersContact()
        {
            var gm = Race(12);
            var trap = In<FallingObjectsTrap>(gm);
            Assert.All(trap.doorRigidBodies, rb => Assert.True(rb.isKinematic));
            float high = trap.doorRigidBodies[0].transform.position.y;
            Assert.True(Engine.RunUntil(() => !trap.doorRigidBodies[0].isKinematic, 6000));
            // Once the first door body falls, every door body is released together. Within 30 runs
            // the first one has dropped more than a unit.
            Assert.All(trap.doorRigidBodies, rb => Assert.False(rb.isKinematic));
            Engine.Run(30);
            Assert.True(trap.doorRigidBodies[0].transform.position.y < high - 1f);
            Assert.Empty(Engine.exceptions);
        }

        /// <summary>
        /// Reads the emission rate of the dust effect on the right foot. It returns 0 while the
        /// racer has no right hand or no robot foot.
        /// </summary>
        static float Dirt(GameManager gm) => gm.player.RightHand != null && gm.player.RightHand.GetComponent<RobotFoot>() is RobotFoot f
            ? ((ParticleSystem)f.Get("m_DirtSpeedFX")).emission.rateOverTimeMultiplier : 0f;

        [Fact]
        public void UnderItsTestTheRobotsFootOnTheGroundPushesTheRacerForward()
        {
            var gm = Race(12, "robot", "Robot");
            Assert.NotNull(gm.player.GetComponentInChildren<Robot>());
            Assert.True(Engine.RunUntil(() => Dirt(gm) > 0f, 1500));   // a foot's ground contact became a thrust with its dust
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void WithoutItsTestTheRobotSkinDoesNotPush()
        {
            var gm = Race(12, null, "Robot");
            Assert.True(Engine.RunUntil(() => gm.player.RightHand != null, 600));
            // The racer has its hands, but no dust appears within 300. RunUntil returns false
            // instead of failing here.
            Assert.False(Engine.RunUntil(() => Dirt(gm) > 0f, 300));
        }

        [Fact]
        public void UnderItsTestTheHelicopterFloatsAWhileInTheRacersFallThenFallsUntilTheGroundLiftsIt()
        {
            // A flat stroke: short legs, a long fall from the start height.
            var gm = Race(8, "helico", "Helicopter", new[] { (400f, 1000f), (530f, 1004f), (660f, 1000f) });
            var helicopter = gm.player.GetComponentInChildren<Helicopter>();
            var animator = helicopter.GetComponent<Animator>();
            var body = gm.player.GetComponent<Rigidbody>();
            bool Effect() => animator.bools.TryGetValue("IsEffectActive", out var on) && on;
            // The race drops the racer from its start height: it floats after the minimum duration, slowed...
            Assert.True(Engine.RunUntil(() => body.velocity.y < -0.6f, 120));
            float start = Time.time;
            Assert.True(Engine.RunUntil(Effect, 60));
            // The float effect starts 0.3 to 0.5 seconds into the fall. Thirty runs later it still
            // holds the racer to under 1 unit per second downward.
            Assert.InRange(Time.time - start, 0.3f, 0.5f);
            Engine.Run(30);
            Assert.True(Effect() && body.velocity.y > -1f);
            // ...then, past the maximum, falls until its legs meet the ground, whose lift makes it rise.
            Assert.True(Engine.RunUntil(() => !Effect(), 300));
            Assert.InRange(Time.time - start, 2f, 2.2f);
            Assert.True(body.velocity.y < 0f);
            Assert.True(Engine.RunUntil(() => body.velocity.y > 0f, 300));
            Assert.Equal("Rise", helicopter.Get("m_State").ToString());
            Assert.Empty(Engine.exceptions);
        }
    }
}
