/*
 * Runs one level of a race in which the racers move along drawn lines. Awake reads the current
 * level's bonus flag from LevelManager. Start instantiates the player and its level; on normal
 * levels after the first it also builds an opponent on a second, shifted copy of the same level
 * prefab, then sets up skins, camera, booster and menu. ONStart plays the pre-race text, and the
 * first drawing event starts a 3-2-1 countdown that ends in ON_RACE_Start; after that, ONUpdate
 * tracks progress and stalls every frame. OnEnteringFinishingLine picks win or loss from which
 * racer crossed first, and FadeInGameEndCallBack then reloads the scene or loads the next one.
 */
using System.Collections.Generic;
using TalroDor.Internal;
using TalroDor.Internal.Localization;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using TalroDor.Internal.TestApp;
using TalroDor.Internal.UI;
using DG.Tweening;
using Doozy.Engine.UI;
using PathologicalGames;
using Sirenix.OdinInspector;
using TMPro;
using Tool.Shop;
using UnityEngine;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalraTia.Tool.Shop;

namespace TalroDor.DrawClimber {
    public class GameManager : IGameManager {
        /// <summary>
        /// Awake, Start and OnApplicationQuit reset this flag to false. Here only the opponent
        /// level's Init callback sets it to true, so on bonus and first levels it stays false in
        /// this class.
        /// </summary>
        [SerializeField] private GlobalBool levelCreationDone;

        [SerializeField]
        private AAGameEvent_OnClickedStartButton _OnClickedStartButton;

        public List<CanvasBackground> canvasBackgrounds;
        public CanvasBackground canvasBackgroundHideOpponent;

        [SerializeField] private Transform destroyerBottom;

        [SerializeField] private OnPlayerAndOpponentCreated onPlayerAndOpponentCreated;

        [SerializeField] public CreativeTest _creativeTest;

        /// <summary>
        /// Start sets this to false and ONStart sets it to true. OnDrawingEvent clears it on its
        /// first run, so only the first drawing after ONStart starts the countdown.
        /// </summary>
        bool waitForFirstDraw = true;
        [SerializeField] private GameObject logo;
        /// <summary>
        /// Scale each countdown word snaps to before it shrinks away, and the peak scale of the
        /// "DRAW!" pulse.
        /// </summary>
        private const float textStartSize = 1.5f;

        [SerializeField]
        private TextMeshPro textStart;

        [SerializeField]
        private AAGameEvent raceIsStartedEvent;


        // CAMERA
        public SmoothLookAtConstraint smoothLookAt;

        /// <summary>
        /// LEVEL_VARIATIONS takes priority over LEVEL_MANAGER_2, and v1 is the fallback. Every
        /// GetLevel call in this class uses this name, so the player level, the opponent level and
        /// the next-level previews all come from the same list.
        /// </summary>
        private string levelListName {
            get {
                if (ABTestHandler.instance.LEVEL_VARIATIONS) return "LEVEL_VARIATIONS";
                if (ABTestHandler.instance.LEVEL_MANAGER_2) return "LEVEL MANAGER v2";
                return "LEVEL MANAGER v1";
            }
        }

        [SerializeField] private GameObject particleLevel;

        [SerializeField] private GameObject particleLevelBonus;

        public GlobalFloat progressionPlayer;
        public GlobalFloat progressionChallenger;
        public GlobalBool lastGameLose;

        public AALineDrawingExtrusion lineDrawingExtrusion;

        public CategoryData skinShopCategory;

        public GlobalBool useButtonStart;

        public Transform positionSpawnTest;
        public GameObject playerPrefab;
        [HideInInspector] public Player player;
        public GameObject opponentPrefab;
        [HideInInspector] public Opponent opponent;
        public DrawingManager drawingManager;
        public GlobalFloat gameScale;
        public Transform levelSpawnPosition;
        [HideInInspector] public Level level;
        [HideInInspector] public Level opponentLevel;
        /// <summary>
        /// Offset added to levelSpawnPosition for the opponent's copy of the level. It is also used
        /// to place the canvas that hides the opponent.
        /// </summary>
        public GlobalVector3 opponentLevelShiftPosition;
        public SmoothTransformConstraint cameraSmoothTransform;
        public BoosterButton boosterButton;
        [SerializeField] private QuadaNoSettings _quadaNoSettings;
        /// <summary>
        /// Set by the first ONStart so that later calls return early and do not raise the creation
        /// event or restart the intro again.
        /// </summary>
        private bool onStartDone;

        [SerializeField] private GlobalColor _colorBackgroundTop;
        [SerializeField] private GlobalColor _colorBackgroundBottom;

        [SerializeField] private AAGameEventGameObject DOOPENLevelFeaturePreviewPanel;
        [SerializeField] private AAGameEventGameObject DOOPENLevelFeaturePreviewPanelLATER;
        [SerializeField] private GlobalPlayerPrefsListString nextFeaturesUsed;


        /// <summary>
        /// If DOAwake returns false, nothing below runs and instance is not set to this object. Any
        /// currentLevel of 1 or below counts as the first level, so level 0 is treated the same as
        /// level 1.
        /// </summary>
        public void Awake() {
            if (DOAwake() == false) return;
            levelCreationDone.value = false;
            _creativeTest.gameObject.SetActive(false);

            smoothLookAt.enabled = false;

            isBonusLevel = LevelManager.instance
                .GetLevel(currentLevel, levelListName)
                .isBonusLevel;
            isFirstLevel = currentLevel <= 1;
            wasSuccess = false;
            instance = this;
        }


        /// <summary>
        /// OnSuccess sets this to true before its gameHasStarted check. OnGameOver sets it to false
        /// only after its own check passes.
        /// </summary>
        private bool wasSuccess = false;
        public static GameManager instance;

        /// <summary>
        /// The opponent objects are created only when the level is neither a bonus level nor the
        /// first level, and every later opponent step tests the same condition. Steps that read
        /// opponent, such as CanvasBackgroundHideChallengerLogic, run after the null assignments
        /// near the end.
        /// </summary>
        public override void Start() {
            print("GameManager Start");
            levelCreationDone.value = false;
            progression.value = 0f;

            // Seeding the last-best x with a huge negative value makes the first CheckForTutorial
            // call see forward progress. That call takes the reset branch, which records the real
            // x and the starting y band.
            progressPositionX = -9999999f;
            lastProgresProgressionX = progressPositionX;
            //player
            if (isBonusLevel) {
                particleLevel.SetActive(false);
                particleLevelBonus.SetActive(true);
            }
            else {
                particleLevelBonus.SetActive(false);
                particleLevel.SetActive(true);
            }
            // The player is always created. The opponent is created only on normal levels after
            // the first.
            player = Instantiate(playerPrefab, transform).GetComponent<Player>();
            if (!isBonusLevel && !isFirstLevel) opponent = Instantiate(opponentPrefab, transform).GetComponent<Opponent>();

            // The player's level gets UpdateDestroyer as its Init callback, so the bottom
            // destroyer is fitted to the bounds this level reports.
            level = Instantiate(LevelManager.instance.GetLevel(currentLevel, levelListName), transform)
                .GetComponent<Level>();
            level.Init(player, levelSpawnPosition.position, gameScale.value, currentLevel, isBonusLevel, UpdateDestroyer);
            // skin Shop

            if (ABTestHandler.instance.testingShop || ABTestHandler.instance.testingMeta) {
                // A shop skin is used only when the shop, its skin map and the category all exist
                // and the category has an entry. Every other case passes null skins to
                // player.Init.
                if (Shop.Instance != null
                    && Shop.Instance.currentlyUsedSkins != null
                    && skinShopCategory != null
                    && Shop.Instance.currentlyUsedSkins.ContainsKey(skinShopCategory)) {
                    GameObject previewSkin = Shop.Instance.currentlyUsedSkins[skinShopCategory].previewPrefab;
                    GameObject shoeSkin = Shop.Instance.currentlyUsedSkins[skinShopCategory].shoe;

                    player.Init(level, drawingManager, previewSkin, shoeSkin);
                }
                else {
                    player.Init(level, drawingManager, null, null);
                }
            }
            else {
                player.Init(level, drawingManager, null, null);
            }

            //opponent
            if (!isBonusLevel && !isFirstLevel) {
                if (level != null && level.allItems != null)
                    PanelNewItemUnlockedControllerSO.instance.DONewItemPanelLogic(level.allItems);

                // A second instance of the same prefab, placed at the spawn position plus the
                // shift. Its Init callback is the only place here that marks level creation as
                // done.
                opponentLevel = Instantiate(LevelManager.instance.GetLevel(currentLevel, levelListName), transform)
                    .GetComponent<Level>();
                levelCreationDone.value = false;
                opponentLevel.Init(opponent, levelSpawnPosition.position + opponentLevelShiftPosition.value,
                    gameScale.value, currentLevel, isBonusLevel, b => { levelCreationDone.value = true; });

                if (ABTestHandler.instance.testingShop || ABTestHandler.instance.testingMeta) {
                    GameObject opSkin = null, opShoeSkin = null;
                    // Random.Range with int arguments returns 0 to 9, and only 4 to 9 pass the
                    // check. So on levels above 10 the opponent tries a random shop skin 6 times
                    // in 10, and it falls back to null if GetRandomSkin returns null.
                    if (Shop.Instance != null && currentLevel > 10 && Random.Range(0, 10) > 3
                    ) // low level( maintenant on le res du level 10 - debile)
                    {
                        Skin skin = Shop.Instance.GetRandomSkin();
                        if (skin != null) {
                            opSkin = skin.previewPrefab;
                            opShoeSkin = skin.shoe;
                        }
                    }

                    opponent.Init(opponentLevel, drawingManager, opSkin, opShoeSkin);
                }
                else {
                    opponent.Init(opponentLevel, drawingManager, null, null);
                }
            }

            // canvas background

            if (canvasBackgroundHideOpponent) {
                // The canvas is placed halfway between the player and the opponent level's spawn
                // point, then made to follow the player. Example: player at (0,0,0) and opponent
                // spawn at (0,0,10) puts it at (0,0,5).
                canvasBackgroundHideOpponent.transform.position =
                    0.5f * (player.transform.position + levelSpawnPosition.position + opponentLevelShiftPosition.value);
                canvasBackgroundHideOpponent.GetComponent<SmoothTransformConstraint>().target = player.transform;
            }


            cameraSmoothTransform.target = player.transform;

            // booster button for last game lose

            if (ABTestHandler.instance.BOOST_AT_START_RV) {
                // With BOOST_AT_START_RV, the booster canvas stays active but the button starts
                // hidden. ONStart can reveal it later. Without the flag, the whole canvas is
                // switched off.
                if (boosterButton) {
                    boosterButton.canvas.gameObject.SetActive(true);
                    boosterButton.HideButton(true);
                }
            }
            else {
                if (boosterButton) {
                    boosterButton.canvas.gameObject.SetActive(false);
                    boosterButton.HideButton(true, true);
                }
            }

            drawingManager.Init(player);

            // menu
            initMenuManager.Raise(currentLevel, 0);

            // Cleared before base.Start so that drawing input cannot start the countdown until
            // ONStart sets it again.
            waitForFirstDraw = false;
            base.Start();
            textStart.SetText("");
            textStart.gameObject.SetActive(false);

            if (!isBonusLevel && !isFirstLevel) {
                // The opponent stays hidden until ONStart finishes "searching" and reveals it with
                // a nickname.
                opponent.gameObject.SetActive(false);
            }

            if (isBonusLevel) {
                // force the background opponent to die
                opponent = null;
                // On bonus levels no opponent was created, so opponent is already null here. The
                // bonus banner animation is started through IMenuManager.
                IMenuManager.DOUIBonusLevelAnim();
            }

            // Clearing opponent here makes CanvasBackgroundHideChallengerLogic and ONStart's
            // creation event treat the first level as having no opponent.
            if (currentLevel <= 1) opponent = null;

            // Change level Logo Graphic (Normal VS Bonus)

            logo.SetActive(!isBonusLevel);

            CanvasBackgroundHideChallengerLogic();
            
            // With BETTER_ONBOARDING on the first level, the start-button event fires on its own,
            // so the player never has to press start.
            if (currentLevel <= 1 && ABTestHandler.instance.BETTER_ONBOARDING)
            {
                _OnClickedStartButton.Invoke();
            }
        }

        /// <summary>
        /// Hides the opponent-hiding canvas whenever there is no opponent, on bonus levels, and on
        /// the first level. Otherwise it shows the canvas.
        /// </summary>
        private void CanvasBackgroundHideChallengerLogic() {
            if (opponent == null || isBonusLevel || currentLevel <= 1) {
                if (canvasBackgroundHideOpponent) canvasBackgroundHideOpponent.gameObject.SetActive(false);
            }
            else
                canvasBackgroundHideOpponent.gameObject.SetActive(true);
        }

        /// <summary>
        /// On bonus and first levels, drawing opens at once. Otherwise "Searching for an opponent"
        /// grows to 0.7 over 0.3 s and then pulses toward 0.5. After a random 0.25–1.25 s the
        /// opponent is shown with a random nickname, and the text shrinks over 0.3 s before
        /// DrawStep runs. The booster button appears only when a rewarded video is available, the
        /// last game was lost and BOOST_AT_START_RV is on.
        /// </summary>
        public override void ONStart() {
            Debug.Log("2020--------TalroDor.DrawClimber----ONStart-");
            print("GameManager ONStart");
            if (onStartDone) return;
            // Passes null for the opponent transform when no opponent exists, as on bonus and
            // first levels.
            onPlayerAndOpponentCreated.Raise(player.transform, opponent == null ? null : opponent.transform);
            onStartDone = true;
            base.ONStart();

            initMenuManager.Raise(currentLevel, 0);

            waitForFirstDraw = true;
            textStart.gameObject.SetActive(true);
            if (isBonusLevel || isFirstLevel) DrawStep();
            else {
                textStart.DOKill();
                textStart.transform.localScale = Vector3.zero;
                textStart.SetText(AALocalizationManager.Translate("Searching for an opponent"));
                textStart.DOScale(0.7f, 0.3f).OnComplete(() => {
                    textStart.DOKill();
                    textStart.DOScale(0.5f, 0.5f).SetLoops(-1, LoopType.Yoyo);
                    DOVirtual.DelayedCall(AARandom.RandomRange(0.25f, 1.25f), () => {
                        var nickname = Nickname.GetRandomName();
                        textStart.DOKill();
                        opponent.gameObject.SetActive(true);
                        opponent.SetNickname(nickname);

                        textStart.DOScale(0f, 0.3f).OnComplete(() => { DrawStep(); });
                        if (DalmevanSauce.IsRewardedVideoAvailable("") &&lastGameLose.value == true &&
                            ABTestHandler.instance.BOOST_AT_START_RV)
                            boosterButton.ShowButton();
                    });
                });
            }
        }

        /// <summary>
        /// Starts a rewarded video for the start booster. On success it does nothing if the race
        /// has already started or the booster is already running, and it rechecks the lose and flag
        /// conditions. On failure it hides the button.
        /// </summary>
        public void LaunchBoosterFXAtStart() {
            DalmevanSauce.ShowRewardedVideo(success => {
                if (success) {
                    if (raceIsStarted) return;

                    if (boosterButton.hasStarted) return;
                    if (lastGameLose.value == true && ABTestHandler.instance.BOOST_AT_START_RV)
                        boosterButton.OnClick(player);
                }
                else {
                    boosterButton.HideButton(true, true);
                }
            }, "");
        }

        /// <summary>
        /// Runs when the race starts if the start booster was paid for during the countdown. With
        /// boostLenght 3 and boosterDuration 2, the list passed to player.Boost is (3,0.3,0),
        /// (0,0,0), (0,0.75,6), (0,0,0) and (1.5,1,2). A boost effect spawns on the player for the
        /// same 2 seconds.
        /// </summary>
        public void LaunchBoosterOnDrawing() {
            if (lastGameLose.value == true && ABTestHandler.instance.BOOST_AT_START_RV) {
                boosterButton.HideFX();
                var boostLenght = 3f;
                var boosterDuration = 2f;
                var boostDirections = new List<Vector3>();
                boostDirections.Add(new Vector3(boostLenght, Mathf.Abs(boostLenght * 0.1f), 0));
                boostDirections.Add(new Vector3(0, 0, 0));
                boostDirections.Add(new Vector3(0, boostLenght * 0.25f, boostLenght * 2));
                boostDirections.Add(new Vector3(0, 0, 0));
                boostDirections.Add(new Vector3(boostLenght * 0.5f, 1, boosterDuration));

                AAPoolManager.instance.SpawnBoostFX(player.transform, player.transform.position, boosterDuration);
                player.Boost(boostDirections);
            }
        }

        /// <summary>
        /// Enables drawing and shows the normal tutorial hint. "DRAW!" grows from 0 to 1.5 over 0.3
        /// s, then after 0.2 s loops a relative −0.3 yoyo, pulsing between 1.5 and 1.2.
        /// </summary>
        private void DrawStep() {
            drawingManager.StartDrawing();
            textStart.DOKill();
            textStart.SetText(AALocalizationManager.Translate("DRAW!"));
            drawingManager.ShowNewTutoAnimation(TUTO_TYPE.NORMAL);

            textStart.transform.localScale = Vector3.zero;
            textStart.DOScale(textStartSize, 0.3f).OnComplete(() => {
                textStart.DOKill();
                textStart.DOScale(-0.3f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetRelative()
                    .SetDelay(0.2f);
            });
        }

        /// <summary>
        /// Stall timer that CheckForTutorial uses. It is reset here and on the first draw so that
        /// time spent before the race does not count.
        /// </summary>
        float playerTimerProgression = 0f;

        /// <summary>
        /// Only the first call after ONStart does anything. The current text shrinks over 0.2 s.
        /// Then "3", "2" and "1" each snap to scale 1.5 and shrink to 0 over 0.5 s after a 0.1 s
        /// delay. The race starts about 0.2 + 3 × 0.6 = 2.0 s after the first stroke.
        /// </summary>
        public void OnDrawingEvent() {
            if (waitForFirstDraw == false) return;

            drawingManager.HideTutoAnim();
            waitForFirstDraw = false;
            playerTimerProgression = 0f;

            textStart.DOKill();
            textStart.DOScale(0, 0.2f).OnComplete(() => {
                textStart.DOKill();
                textStart.transform.localScale = textStartSize * Vector3.one;
                textStart.SetText("3");
                textStart.DOScale(0f, 0.5f).SetDelay(0.1f).OnComplete(() => {
                    textStart.DOKill();
                    textStart.transform.localScale = textStartSize * Vector3.one;
                    textStart.SetText("2");
                    textStart.DOScale(0f, 0.5f).SetDelay(0.1f).OnComplete(() => {
                        textStart.DOKill();
                        textStart.transform.localScale = textStartSize * Vector3.one;
                        textStart.SetText("1");
                        textStart.DOScale(0f, 0.5f).SetDelay(0.1f)
                            .OnComplete(() => { ON_RACE_Start(); });
                    });
                });
            });
        }

        /// <summary>
        /// The raceIsStarted guard makes the start run once, even if the countdown chain fires
        /// again. "START!" fades out over 0.85 s after 0.15 s. The booster applies only if it was
        /// already started; otherwise it is hidden.
        /// </summary>
        private void ON_RACE_Start() {
            if (raceIsStarted) return;
            raceIsStarted = true;
            textStart.DOKill();
            textStart.transform.localScale = textStartSize * Vector3.one;
            var text = AALocalizationManager.Translate("START") + "!";

            textStart.SetText(text);
            textStart.DOScale(0, 0.85f).SetDelay(0.15f).OnComplete(() => { textStart.DOKill(); });
            raceIsStartedEvent.Raise();

            if (lastGameLose.value == true && ABTestHandler.instance.BOOST_AT_START_RV) {
                if (boosterButton.hasStarted) LaunchBoosterOnDrawing();
                else
                    boosterButton.HideButton(false, true);
            }
        }

        /// <summary>
        /// Palette index is (currentLevel − 1) / 5 with integer division. Levels 1–5 use palette 0,
        /// levels 6–10 use palette 1, and level 0 also gives 0 because C# truncates −1/5 toward
        /// zero. A missing gradient key keeps the previous colour, and every background receives
        /// the top and bottom values either way.
        /// </summary>
        public override void SetColors() {
            print("GameManager SetColors");
            base.SetColors();

            if (colorManager) {
                if (colorManager.ContainsColor((currentLevel - 1) / 5, "gradient_1")) {
                    print("GameManager SetColors gradient_1");
                    Color color = colorManager.GetColor((currentLevel - 1) / 5, "gradient_1");
                    _colorBackgroundTop.value = color;
                }

                if (colorManager.ContainsColor((currentLevel - 1) / 5, "gradient_2")) {
                    print("GameManager SetColors gradient_2");
                    Color color = colorManager.GetColor((currentLevel - 1) / 5, "gradient_2");
                    _colorBackgroundBottom.value = color;
                }
            }

            foreach (var cBackground in canvasBackgrounds) {
                if (cBackground) cBackground.SetColor(_colorBackgroundTop.value, _colorBackgroundBottom.value);
            }
        }

        /// <summary>
        /// Both interstitial callbacks reset Unity's and DOTween's time scales to 1, because the
        /// finish-line handler froze both at 0 before showing the interstitial. Only then do they
        /// continue to the game-over or success flow.
        /// </summary>
        private void OnGameOverCallBack_ABT_111_FS_WHEN_REACH_END() {
            Debug.Log("2020--------TalroDor.DrawClimber----GameManager-");
            print("GameManager OnGameOverCallBack_ABT_111_FS_WHEN_REACH_END");
            Time.timeScale = 1;
            DOTween.timeScale = 1;
            OnGameOver();
        }

        private void OnSuccessCallBack_ABT_111_FS_WHEN_REACH_END() {
            Debug.Log("2020--------TalroDor.DrawClimber----GameManager-OnSuccessCallBack_ABT_111_FS_WHEN_REACH_END");
            print("GameManager OnSuccessCallBack_ABT_111_FS_WHEN_REACH_END");
            Time.timeScale = 1;
            DOTween.timeScale = 1;
            OnSuccess();
        }

        /// <summary>
        /// Child named "LOOKAT" under the last level portion. In the player-lose branch, the
        /// opponent's earlier crossing on its own level has already set it.
        /// </summary>
        private Transform endPortionLOOKAT;
        private Flag _flag;
        public bool raceIsStarted;

        /// <summary>
        /// Called once per racer as it crosses. The player loses only on a normal level where the
        /// opponent has already crossed; on bonus and first levels the player always wins. When the
        /// opponent crosses first, it wins and the flag appears on the opponent's level. When it
        /// crosses second, it is stopped as the loser.
        /// </summary>
        public void OnEnteringFinishingLine(bool isPlayer) {
            Debug.Log("2020--------TalroDor.DrawClimber----OnEnteringFinishingLine-");
            if (isPlayer) {
                if (!isBonusLevel && !isFirstLevel && opponent.hasEnteredFinishingLine) {
                    player.StopPlayer("lose");
                    lastGameLose.Set(true);
                    // With FS_WHEN_REACH_END, both time scales are frozen and the game-over flow
                    // is deferred to the interstitial callback. Otherwise game over runs at once.
                    if (ABTestHandler.instance.FS_WHEN_REACH_END) {
                        Time.timeScale = 0;
                        DOTween.timeScale = 0;
                        QuadaNo.ShowInterstitial(OnGameOverCallBack_ABT_111_FS_WHEN_REACH_END, false, "level_fail");
                    }
                    else {
                        OnGameOver();
                    }

                    smoothLookAt.enabled = true;
                    smoothLookAt.target = endPortionLOOKAT;
                }
                else {
                    player.StopPlayer("win");
                    lastGameLose.Set(false);

                    if (gameHasStarted) {
                        // The last portion in the scene holds the finish flag and the optional
                        // "LOOKAT" camera target.
                        var lastLevelPortion = level.getLevelPortionsInScene()[level.getLevelPortionsInScene().Count - 1]
                            .transform;

                        _flag = lastLevelPortion.GetComponentInChildren<Flag>();
                        _flag.SHOW();

                        // The camera only swings to the finish target when none of the ENDGAME
                        // variants are on.
                        if (ABTestHandler.instance.ENDGAME_ALL == false &&
                            ABTestHandler.instance.ENDGAME_JUMP == false &&
                            ABTestHandler.instance.ENDGAME_CHEST == false &&
                            ABTestHandler.instance.ENDGAME_PODIUM == false) {
                            endPortionLOOKAT = lastLevelPortion.Find("LOOKAT");
                            smoothLookAt.enabled = true;
                            smoothLookAt.target = endPortionLOOKAT;
                        }
                    }

                    if (ABTestHandler.instance.FS_WHEN_REACH_END) {
                        Time.timeScale = 0;
                        DOTween.timeScale = 0;
                        QuadaNo.ShowInterstitial(OnSuccessCallBack_ABT_111_FS_WHEN_REACH_END, false, "level_win");
                    }
                    else {
                        OnSuccess();
                    }
                }

                // In the ENDGAME_ALL or ENDGAME_JUMP variants, the opponent-hiding canvas fades to
                // 0 over 1 s with a linear ease. SetUpdate(true) makes the tween update
                // independently of Time.timeScale.
                if ((ABTestHandler.instance.ENDGAME_ALL || ABTestHandler.instance.ENDGAME_JUMP) &&
                    canvasBackgroundHideOpponent && canvasBackgroundHideOpponent.canvasGroup)
                    canvasBackgroundHideOpponent.canvasGroup.DOFade(0, 1)
                        .SetEase(Ease.Linear)
                        .SetUpdate(true);
            }
            else {
                if (player.hasEnteredFinishingLine == false) {
                    var opponentLastLevelPortion = opponentLevel.getLevelPortionsInScene()[
                        opponentLevel.getLevelPortionsInScene().Count - 1].transform;

                    endPortionLOOKAT = opponentLastLevelPortion.Find("LOOKAT");
                    _flag = opponentLastLevelPortion.GetComponentInChildren<Flag>();
                    _flag.SHOW();

                    opponent.StopPlayer("win");
                }
                else {
                    opponent.StopPlayer("lose");
                }
            }
        }

        public override void OnUiProgessionCompletedEventCallback() {
            base.OnUiProgessionCompletedEventCallback();
        }

        /// <summary>
        /// The next-level previews run only under newPortionFeature, and both preview methods also
        /// return unless this is a bonus level. So previews appear only after winning a bonus
        /// level.
        /// </summary>
        public override void OnSuccess() {
            Debug.Log("2020------------TalroDor.DrawClimber-GameManager-OnSuccess");
            print("GameManager OnSuccess");

            wasSuccess = true;

            if (!gameHasStarted) return;

            IMenuManager.DOCongratsLONG(
                "WINNER!");
            if (ABTestHandler.instance.newPortionFeature) {
                ShowUINextLevelFeature();
                ShowUINextLevelFeatureLATER();
            }
            base.OnSuccess();
            LeaderboardManager.ReportScore(currentLevel);
        }

        /// <summary>
        /// Passed as the interstitial tag. When it is "choose_level", FadeInGameEndCallBack skips
        /// the interstitial.
        /// </summary>
        public string AdName = "";

        /// <summary>
        /// The interstitial is skipped when FS_WHEN_REACH_END already showed one at the finish
        /// line. After saving prefs, a DelayedCall of about one 60 fps frame, ignoring time scale,
        /// stops coroutines. It then either activates the preloaded async load or starts the next
        /// scene (world map) or a reload.
        /// </summary>
        public override void FadeInGameEndCallBack() {
            if (ABTestHandler.instance.FS_WHEN_REACH_END == false &&
                AdName != "choose_level") {
                 QuadaNo.ShowInterstitial(MyInterstitialCallback,tag: AdName);
            }

            onMainSceneWillBeReload.Raise();

            PlayerPrefs.Save();
            DOVirtual.DelayedCall(0.01666667f, () => {
                StopAllCoroutines();


                if (_async != null)
                    _async.allowSceneActivation = true;
                else {
                    if (useWorldMap.value) _async = AASceneManager.LoadNextScene();
                    else _async = AASceneManager.ReLoadScene();
                }
            }, true).SetUpdate(true);
        }

        /// <summary>
        /// Both previews take the portion at index 1 of a future level from the same list: this one
        /// uses currentLevel + 1 and the LATER version uses + 4. Example: winning bonus level 10
        /// previews level 11 here and level 14 below.
        /// </summary>
        private void ShowUINextLevelFeature() {
            Debug.Log("2020--------TalroDor.DrawClimber----GameManager-ShowUINextLevelFeature");
            if (ABTestHandler.instance.newPortionFeature == false ||
                isBonusLevel == false) {
                return;
            }

            var theLevel = levelListName;
            LevelPortion theFeature =
                LevelManager.instance.GetLevel(currentLevel + 1, theLevel)
                    .GetComponent<Level>()
                    .getLevelPortionsList()[1];

            DOOPENLevelFeaturePreviewPanel.Raise(theFeature.gameObject);
        }

        private void ShowUINextLevelFeatureLATER() {
            Debug.Log("2020--------TalroDor.DrawClimber----GameManager-ShowUINextLevelFeatureLATER");
            if (ABTestHandler.instance.newPortionFeature == false ||
                isBonusLevel == false) {
                return;
            }

            var theLevel = levelListName;
            LevelPortion theFeatureLATER =
                LevelManager.instance.GetLevel(currentLevel + 4, theLevel)
                    .GetComponent<Level>()
                    .getLevelPortionsList()[1];
            DOOPENLevelFeaturePreviewPanelLATER.Raise(theFeatureLATER.gameObject);
        }

        public override void MyInterstitialCallback() {
            Debug.Log("2020--------TalroDor.DrawClimber----MyInterstitialCallback-");

            base.MyInterstitialCallback();
        }


        /// <summary>
        /// Clears the creation flag and turns the start button back on for the next launch, if that
        /// asset is assigned.
        /// </summary>
        public override void OnApplicationQuit() {
            levelCreationDone.value = false;
            base.OnApplicationQuit();

            if (useButtonStart) useButtonStart.value = true;
        }

        /// <summary>
        /// Runs only once the game has started. It counts a loss for this level, raises the reason
        /// and flashes the screen. It then calls the continue-fail callback directly, and setting
        /// showingPopupContinue stops ONUpdate's per-frame work.
        /// </summary>
        public override void OnGameOver(string reasonOfGameOver = null) {
            Debug.Log("2020-----TalroDor.DrawClimber.GameManager-OnGameOver");
            print("GameManager OnGameOver");
            if (!gameHasStarted) return;

            wasSuccess = false;

            countTotalLoseCurrentLevel.value++;
            gameOverWhyEvent.Raise(reasonOfGameOver);
            FadeManager.instance.DOFlash();

            OnGameOver_PopupContinue_FAIL_Callback();
            showingPopupContinue = true;
        }

        /// <summary>
        /// Progress ratios are measured with the player's level object. On bonus and first levels
        /// there is no opponent, so the challenger value mirrors the player's.
        /// </summary>
        public override void ONUpdate(bool gameHasStarted) {
            if (gameHasStarted == false) return;
            if (showingPopupContinue) return;
            CheckForTutorial();
            progressionPlayer.value = level.GetPositionRatio(player.transform);
            if (!isBonusLevel && !isFirstLevel) progressionChallenger.value = level.GetPositionRatio(opponent.transform);
            else progressionChallenger.value = level.GetPositionRatio(player.transform);
            base.ONUpdate(gameHasStarted);
        }

        /// <summary>
        /// DOVirtual.Float with an empty update serves as a 3-second timer between the fever start
        /// and end banners, then calls OnFeverDone.
        /// </summary>
        public override void OnFeverTriggered() {
            IMenuManager.DOCongrats("FEVER START");
            DOVirtual.Float(0, 1, 3f, f => { }).OnComplete(() => {
                IMenuManager.DOCongrats("FEVER END");
                OnFeverDone();
            });
        }


        public GlobalFloat WaitBeforeShowingTuto;
        private GlobalString portionFeature;
        [SerializeField] public GlobalString tunnelGlobalString;
        /// <summary>
        /// Progress values are kept in tenths of a unit, truncated to int: x = 1.27 is stored as
        /// 12. The X value holds the best x so far, and the Y pair holds the band of y values seen
        /// since the last reset.
        /// </summary>
        float progressPositionX;
        float lastProgresProgressionX;
        float progressPositionY;
        float lastProgresProgressionMinY;
        float lastProgresProgressionMaxY;
        private Vector3 lastPlayerPosForTutorial;

        /// <summary>
        /// Runs only while the player body is not kinematic. No new best x with y still inside the
        /// band counts as a stall, and the timer grows. Past WaitBeforeShowingTuto, a tunnel or
        /// blocked hint is shown and the reference resets. No new best x but y outside the band
        /// makes the timer decay four times faster than it grew. A new best x resets everything.
        /// </summary>
        private void CheckForTutorial() {
            progressPositionX = (int) (player.transform.position.x * 10f);
            progressPositionY = (int) (player.transform.position.y * 10f);
            if (player.rigidBody.isKinematic == false) {
                if (progressPositionX <= lastProgresProgressionX) {
                    if (progressPositionY >= lastProgresProgressionMinY &&
                        progressPositionY <= lastProgresProgressionMaxY) {
                        playerTimerProgression += Time.deltaTime;
                        if (playerTimerProgression > WaitBeforeShowingTuto.value) {
                            if (!drawingManager.IsTutoShowing()) {
                                portionFeature = level.GetPortionFeatureAt(player.transform.position);
                                if (portionFeature.value == tunnelGlobalString.value) // tunnel
                                {
                                    drawingManager.ShowNewTutoAnimation(TUTO_TYPE.TUNNEL);
                                }
                                else // block
                                {
                                    drawingManager.ShowNewTutoAnimation(TUTO_TYPE.BLOCKED);
                                }

                                playerTimerProgression = 0;
                            }

                            lastPlayerPosForTutorial = player.transform.position;
                            lastProgresProgressionX = progressPositionX;
                            lastProgresProgressionMinY = progressPositionY;
                            lastProgresProgressionMaxY = progressPositionY;
                        }
                    }
                    else {
                        playerTimerProgression -= Time.deltaTime * 4;
                        if (playerTimerProgression < 0f) playerTimerProgression = 0;
                    }
                }
                else {
                    playerTimerProgression = 0f;
                    lastProgresProgressionX = progressPositionX;
                    lastProgresProgressionMinY = progressPositionY;
                    lastProgresProgressionMaxY = progressPositionY;
                }
            }

            // An open hint closes once the player moves more than 2 units right or 4 units up from
            // where the stall was recorded.
            if (drawingManager.IsTutoShowing()) {
                playerTimerProgression = 0f;
                if (player.transform.position.x - lastPlayerPosForTutorial.x > 2f ||
                    player.transform.position.y - lastPlayerPosForTutorial.y > 4f) {
                    drawingManager.HideTutoAnim();
                }
            }

            // Widens the best-x and y band after the checks, so the next frame compares against
            // them.
            if (progressPositionX > lastProgresProgressionX) lastProgresProgressionX = progressPositionX;
            if (progressPositionY > lastProgresProgressionMaxY) lastProgresProgressionMaxY = progressPositionY;
            if (progressPositionY < lastProgresProgressionMinY) lastProgresProgressionMinY = progressPositionY;
        }


        /// <summary>
        /// Places the destroyer far below the level and scales it from the level bounds. Example:
        /// centre (0,5,0) with extents (10,3,z) gives position (0, 5 − 60, 0) = (0,−55,0) and scale
        /// (100,30,100).
        /// </summary>
        private void UpdateDestroyer(Bounds levelBounds) {
            destroyerBottom.position = new Vector3(levelBounds.center.x,
                levelBounds.center.y - levelBounds.extents.y * 20f, levelBounds.center.z);
            destroyerBottom.localScale = new Vector3(levelBounds.extents.x * 10f, levelBounds.extents.y * 10f,
                levelBounds.extents.x * 10f);
        }


        /// <summary>
        /// Switches the camera to look-at mode with a new target and speed, and tweens the camera's
        /// world position to camPosition over the given duration. The overload below also sets
        /// pointAxis after this.
        /// </summary>
        public void ConfigureNewSmoothLookAt(Transform newTarget, float speed, Vector3 camPosition, float duration) {
            smoothLookAt.enabled = true;
            smoothLookAt.target = newTarget;
            smoothLookAt.speed = speed;
            smoothLookAt.transform.DOMove(camPosition, duration);
        }

        public void ConfigureNewSmoothLookAt(Transform newTarget, float speed, Vector3 camPosition, float duration,
            Vector3 pointAxis) {
            this.ConfigureNewSmoothLookAt(newTarget, speed, camPosition, duration);
            smoothLookAt.pointAxis = pointAxis;
        }

        /// <summary>
        /// Same as ConfigureNewSmoothLookAt, but camPosition is tweened in the camera's local space
        /// with DOLocalMove.
        /// </summary>
        public void ConfigureNewSmoothLookAtLocal(Transform newTarget, float speed, Vector3 camPosition,
            float duration) {
            smoothLookAt.enabled = true;
            smoothLookAt.target = newTarget;
            smoothLookAt.speed = speed;
            smoothLookAt.transform.DOLocalMove(camPosition, duration);
        }

        public void ConfigureNewSmoothLookAtLocal(Transform newTarget, float speed, Vector3 camPosition,
            float duration,
            Vector3 pointAxis) {
            this.ConfigureNewSmoothLookAtLocal(newTarget, speed, camPosition, duration);
            smoothLookAt.pointAxis = pointAxis;
        }
    }
}
