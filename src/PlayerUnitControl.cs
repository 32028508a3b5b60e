/*
 * Drives the player hero on the field: while idle it wanders in random 100-unit steps, and when
 * AttackEnemy is called it winds up, rushes to the enemy's position and settles a hit or a miss on
 * arrival. FixedUpdate does both jobs on each physics step: it advances a four-frame sprite cycle
 * on its own timer, then either picks a new idle action or moves the unit by linear interpolation.
 * SetUnitState must run before any move starts, because it records the start and end points, the
 * speed and the sprite names that FixedUpdate then reads; PlayAnimaion then sets the mirroring and
 * restarts the cycle. A hit grants experience, may grant gold and always adds score, all kept in
 * PlayerPrefs, while a miss costs one HP from the shared hero info and can end the game.
 */
using UnityEngine;

public class PlayerUnitControl : MonoBehaviour {

    public const int MAX_NPC_PROGRESS = 4;                                // NPC 몬스터 윈 확률

    /// <summary>
    /// headSpriteNames_, bodySpriteNames_ and frameIndex_ must hold at least this many entries,
    /// because the loops that fill the name arrays and the frame counter all run up to this value.
    /// </summary>
    public const int MAX_FRAME_CNT = 4;                                    // 유닛 프레임 수
    
    /// <summary>
    /// STATE_NOTHING freezes the unit: FixedUpdate neither animates nor moves it, and AttackEnemy
    /// refuses a new attack. This is how both the wind-up and the short pause after arrival are
    /// held still.
    /// </summary>
    public const int STATE_NOTHING = -1;                                   // 아무 상태 없음
    public const int STATE_IDLE = 0;                                       // 아이들 상태
    public const int STATE_UP_MOVE = 1;                                    // 위로 이동
    public const int STATE_DOWN_MOVE = 2;                                  // 아래로 이동
    public const int STATE_LEFT_MOVE = 3;                                  // 왼쪽으로 이동
    public const int STATE_RIGHT_MOVE = 4;                                 // 오른쪽으로 이동
    /// <summary>
    /// The idle draw Random.Range(0, STATE_TARGET_MOVE) excludes this value, so it is reached only
    /// through AttackEnemy and WaitAndMove.
    /// </summary>
    public const int STATE_TARGET_MOVE = 5;                                // 타겟 대상에게 이동

    /// <summary>
    /// Records which side of the unit the attacked enemy is on, set by AttackEnemy. SetUnitState
    /// picks front, back or side sprites from it, and PlayAnimaion mirrors the side sprites for
    /// RIGHT.
    /// </summary>
    public const int TARGET_DIRECTION_UP = 0;                              // 대상이 위에 있는지
    public const int TARGET_DIRECTION_DOWN = 1;                            // 대상이 아래 있는지
    public const int TARGET_DIRECTION_LEFT = 2;                            // 대상이 왼쪽에 있는지
    public const int TARGET_DIRECTION_RIGHT = 3;                           // 대상이 오른쪽에 있는지

    /// <summary>
    /// Delay before returning to idle after arriving.
    /// </summary>
    public const float DEFALT_MOVE_END_AFTER_WAIT_TIME = 0.1f;             // 이동 끝날 때 대기하는 시간
    /// <summary>
    /// Added to the move speed bonus to give the lerp rate per second. At 0.4 with no bonus, a
    /// 100-unit step takes 1 / 0.4 = 2.5 seconds.
    /// </summary>
    public const float DEFALT_MOVE_SPEED_TIME = 0.4f;                      // 유닛 이동 속도

    public HeroUnitManager unitManager_;

    /// <summary>
    /// PlayAnimaion and AttackEnemy touch exactly entries 0 and 1, so the array needs at least two
    /// sprites.
    /// </summary>
    public UISprite[] unitSprites_;                                           // 유닛 스프라이트 [0]머리 [1]몸

    public Transform myTransform_;                                            // 자신의 트랜스폼
    /// <summary>
    /// Reused on each step to write the interpolated x and y into localPosition; its z is never
    /// changed from 0.
    /// </summary>
    private Vector3 movePosition_ = new Vector3(0f, 0f, 0f);                  // 움직일 포지션
    public Vector3 effectPosition_ = new Vector3(0f, 0f, 0f);                 // 이펙트 포지션

    public EnemyUnitControl targetEnemyUnitControl_;                          // 타겟 NPC 컨트롤러
    public ObjectControl targetObjectControl_;                                // 타겟 오브젝트 컨트롤러

    public SimpleTimer behaviourTimer_;                                       // 유닛 행동 타이머
    /// <summary>
    /// Set once in Start and used as the pause before every idle decision.
    /// </summary>
    private float behaviourInterval_;                                         // 행동 간격
    public SimpleTimer frameTimer_;                                           // 애니메이션 프레임 타이머
    private float frameInterval_;                                             // 프레임 간격
    /// <summary>
    /// One walk cycle as sprite-name suffixes: the unit shows pose 1, 2, 1, 3 and then repeats.
    /// </summary>
    private int[] frameIndex_ = { 1, 2, 1, 3 };                               // 프레임 인덱스
    /// <summary>
    /// Index into the sprite name arrays of the next frame to show, from 0 to MAX_FRAME_CNT - 1.
    /// </summary>
    private int frameCnt_;                                                    // 프레임 카운트
    private int unitState_;                                                   // 현재 상태
    private int targetDirection_;                                             // 대상의 방향
    private HeroResourceInfo heroResourceInfo_;
    /// <summary>
    /// Shared scratch buffer for building strings; each use clears it first so earlier text never
    /// carries into the next string.
    /// </summary>
    public System.Text.StringBuilder stringBuilder_ = new System.Text.StringBuilder();

    /// <summary>
    /// Rebuilt by SetUnitState and AttackEnemy from the hero's image names; FixedUpdate only reads
    /// them.
    /// </summary>
    public string[] headSpriteNames_;
    public string[] bodySpriteNames_;

    /// <summary>
    /// Where OnExpMoveEffectComplete1 places the gained-experience text.
    /// </summary>
    public Vector3 expBarCenterPosition_ = new Vector3(80f, 410f, 0f);

    public SpriteEffectControl moveStartEffect_;                                      // 움직일 때 시작 이펙트
    public SpriteEffectControl enemyTouchEffect_;                                     // 적 터치 이펙트

    /// <summary>
    /// Interpolation parameter of the current move, reset to 0 by SetUnitState; the move is
    /// complete once it reaches 1.
    /// </summary>
    private float moveLerpTime_;
    private Vector3 demagePosition_ = new Vector3(0f, 0f, 0f);                        // 데미지 포지션
    /// <summary>
    /// Endpoints of the current move in local space. SetUnitState sets the start and, for the four
    /// walking states, the end; AttackEnemy sets the end to the enemy's position.
    /// </summary>
    private Vector2 moveStartPosition_;
    private Vector2 moveEndPosition_;
    /// <summary>
    /// Sprite offset during the attack wind-up: head and body drop 2 units, and WaitAndMove puts
    /// them back at moveEffectEndPosition_.
    /// </summary>
    private Vector3 moveEffectStartPosition_ = new Vector3(0f, -2f, 0f);
    private Vector3 moveEffectEndPosition_ = new Vector3(0f, 0f, 0f);

    private float moveSpeed_;
    private float moveEndAfterWaitTime_;                                              // 이동 끝나고 대기하는 시간

    /// <summary>
    /// Creates two separate SimpleTimer components so the animation clock and the idle-decision
    /// clock can be restarted independently. The unit starts in STATE_NOTHING, so nothing moves or
    /// animates until SetUnitInfo, UpdateResource or ChangeIdleState puts it in a real state.
    /// </summary>
    void Awake() {
        myTransform_ = gameObject.transform;

        // 유닛 행동 타이머 설정
        behaviourTimer_ = gameObject.AddComponent<SimpleTimer>();
        // 프레임 타이머 설정
        frameTimer_ = gameObject.AddComponent<SimpleTimer>();
        // 프레임 카운트 초기화
        frameCnt_ = 0;
        // 프레임 간격 설정
        frameInterval_ = 0.2f;
        // 이동 끝난 후 대기 시간 설정
        moveEndAfterWaitTime_ = DEFALT_MOVE_END_AFTER_WAIT_TIME;
        // 현재 상태 초기화
        unitState_ = STATE_NOTHING;
        // 유닛 이동 선형보간 초기화
        moveLerpTime_ = 0f;
        // 타겟 방향 초기화
        targetDirection_ = TARGET_DIRECTION_DOWN;
    }
    void Start () {
        // Drawn once, so each unit keeps the same idle pause for its whole life. The int overload
        // excludes its upper bound, so the pause is a whole number of seconds from 5 to 9.
        behaviourInterval_ = Random.Range(5, 10);
    }
		
	/// <summary>
	/// Nothing runs until the main manager's bStart_ is set. Time.deltaTime read inside FixedUpdate
	/// equals the fixed time step, so move speeds are per second of game time.
	/// </summary>
	void FixedUpdate () {
        if (unitManager_.mainManager_.bStart_ == false) return;
        // 프레임 타이머가 끝나면 프레임을 보여준다
        if (frameTimer_.GetCurrentTime() >= frameInterval_ && unitState_ != STATE_NOTHING) {
            frameTimer_.Start();

            unitSprites_[0].spriteName = headSpriteNames_[frameCnt_];
            unitSprites_[1].spriteName = bodySpriteNames_[frameCnt_];

            frameCnt_++;
            // Wraps after the fourth frame, so the cycle through frameIndex_ repeats for as long
            // as the unit is in a state.
            if (frameCnt_ >= MAX_FRAME_CNT) {
                frameCnt_ = 0;
            }
        }

        if (unitState_ == STATE_IDLE) {
            // 현재 상태가 아이들 상태일 때
            // 행동 타이머가 끝나면
            if (behaviourTimer_.GetCurrentTime() >= behaviourInterval_) {
                // 행동 타이머를 다시 설정한다
                behaviourTimer_.Start();
                // 유닛이 행동을 확률적으로 정한다
                unitState_ = Random.Range(0, STATE_TARGET_MOVE);
                // 위, 아래, 좌, 우로 벗어나지 않게끔 처리
                if (unitState_ == STATE_UP_MOVE) {
                    // Each walk covers 100 units, and these limits only turn the walk around. For
                    // example, a unit at y = 120 that draws UP walks down to 20 instead, while one
                    // at y = 110 may still walk up to 210.
                    if (myTransform_.localPosition.y >= 120f) {
                        unitState_ = STATE_DOWN_MOVE;
                    }
                }
                else if (unitState_ == STATE_DOWN_MOVE) {
                    if (myTransform_.localPosition.y <= -150) {
                        unitState_ = STATE_UP_MOVE;
                    }
                }
                else if (unitState_ == STATE_LEFT_MOVE) {
                    if (myTransform_.localPosition.x <= -200) {
                        unitState_ = STATE_RIGHT_MOVE;
                    }
                }
                else if (unitState_ == STATE_RIGHT_MOVE) {
                    if (myTransform_.localPosition.x >= 200) {
                        unitState_ = STATE_LEFT_MOVE;
                    }
                }
                
                // Clearing the attack direction here makes PlayAnimaion mirror the sprites only
                // for a rightward walk. Otherwise a RIGHT direction left over from an earlier
                // attack would also flip up, down and left walks.
                targetDirection_ = TARGET_DIRECTION_DOWN;

                // SetUnitState takes the current position as the move's start and computes its end
                // and speed, so the unit starts moving on the next step.
                SetUnitState(unitState_);
                PlayAnimaion();
            }
        }
        else if (unitState_ != STATE_NOTHING) {
            // 현재 상태가 특정 상태라면 이동한다
            moveLerpTime_ += Time.deltaTime * moveSpeed_;
            // At t = 1 Lerp's a + (b - a) can miss a fractional end point by a rounding step, so
            // the end point itself is taken there and the equality test below can succeed.
            float lerpX = Mathf.Lerp(moveStartPosition_.x, moveEndPosition_.x, moveLerpTime_);
            float lerpY = Mathf.Lerp(moveStartPosition_.y, moveEndPosition_.y, moveLerpTime_);
            if (moveLerpTime_ >= 1f) { lerpX = moveEndPosition_.x; lerpY = moveEndPosition_.y; }
            movePosition_.x = lerpX;
            movePosition_.y = lerpY;
            myTransform_.localPosition = movePosition_;

            if (myTransform_.localPosition.x == moveEndPosition_.x) {
                // 도착했을 때
                if (myTransform_.localPosition.y == moveEndPosition_.y) {
                    // Random walks simply end here; only a rush at an enemy settles combat on
                    // arrival.
                    if (unitState_ == STATE_TARGET_MOVE) {
                        // If the enemy was deactivated while the unit was on its way, no roll
                        // happens and the unit returns to idle at once, without the 0.1 s pause
                        // below.
                        if (targetEnemyUnitControl_.bActivated_ == false) {
                            ChangeIdleState();
                            return;
                        }

                        // The win rate is scaled to tenths of a percent, so a winRate_ of 45.5
                        // becomes 455.
                        int getPercent = (int)(targetEnemyUnitControl_.npcInfo_.winRate_ * 10f);
                        if (targetEnemyUnitControl_.bStrong_) {
                            // Strong enemies keep only 40% of the base chance, e.g. 455 becomes
                            // 182.
                            getPercent = (int)(getPercent * 0.4f);
                        }
                        // The status bonus is added after the strong-enemy cut, so the 0.4 factor
                        // does not reduce it; for example, 182 plus a bonus of 50 gives 232.
                        int npcWinRateUp = unitManager_.statusManager_.GetNpcWinRate();
                        getPercent += npcWinRateUp;
                        if (unitManager_.bFeverTime_) {
                            // 10000 is above the largest possible roll of 1000, so every attack
                            // hits during fever time.
                            getPercent = 10000;
                        }
                        // Random.Range(0, 1001) yields 0 to 1000. A chance of 455 therefore wins
                        // on 456 of the 1001 outcomes, and any value of 1000 or more always wins.
                        if (getPercent >= Random.Range(0, 1001)) {
                            // 죽이기 성공
                            string killCntKey = string.Empty;
                            HeroGlobal.Instance.ClearString();
                            // Kill counts are stored per enemy under EnemyKillCnt followed by the
                            // NPC id, for example EnemyKillCnt4. GetInt returns 0 for a key never
                            // written, so the first kill stores 1.
                            killCntKey = HeroGlobal.Instance.stringBuilder_.AppendFormat("EnemyKillCnt{0}", targetEnemyUnitControl_.npcInfo_.id_).ToString();
                            int killCnt = PlayerPrefs.GetInt(killCntKey);
                            killCnt += 1;
                            PlayerPrefs.SetInt(killCntKey, killCnt);
                            unitManager_.mainManager_.achievementManager_.SetType7();
                            // The experience bonus percent is applied and then truncated: getExp_
                            // 30 with a 50 percent bonus gives 30 + 15 = 45.
                            int gainExp = targetEnemyUnitControl_.npcInfo_.getExp_ + (int)(targetEnemyUnitControl_.npcInfo_.getExp_ * (unitManager_.statusManager_.GetAddExpPercent() / 100f));

                            stringBuilder_.Remove(0, stringBuilder_.Length);
                            string gainExpString = string.Empty;
                            // A strong enemy doubles the reward, and it doubles again when the
                            // hero is at 1 HP. The label shows the unmultiplied amount with its
                            // factor, so 45 becomes 180, shown as +45 X4.
                            if (targetEnemyUnitControl_.bStrong_) {
                                // 강력한 몬스터 점수 추가
                                gainExp *= 2;
                                if (HeroGlobal.Instance.myHeroInfo_g.hp_ == 1) {
                                    gainExp *= 2;
                                    gainExpString = stringBuilder_.AppendFormat("+{0} X4", gainExp / 4).ToString();
                                }
                                else {
                                    gainExpString = stringBuilder_.AppendFormat("+{0} X2", gainExp / 2).ToString();
                                }
                            }
                            else {
                                gainExpString = stringBuilder_.AppendFormat("+{0}", gainExp).ToString();
                            }
                            // No experience is stored by this method itself; it only hands the
                            // label and the multiplied amount to the UI manager.
                            unitManager_.mainManager_.uiMainManager_.gameUIManager_.CreateExpGainEffect(gameObject, gainExpString, gainExp);
                            targetEnemyUnitControl_.SetDieUnit();
                            unitManager_.KillNPC();
                            // A kill counts toward the active timed quest only when the quest's
                            // type is 0 and its target id matches this enemy's id.
                            if (unitManager_.mainManager_.uiMainManager_.gameUIManager_.bQuestLimitTimer_) {
                                if (unitManager_.mainManager_.uiMainManager_.gameUIManager_.selectedQuestInfo_.type_ == 0) {
                                    if (unitManager_.mainManager_.uiMainManager_.gameUIManager_.selectedQuestInfo_.targetId_ == targetEnemyUnitControl_.npcInfo_.id_) {
                                        unitManager_.mainManager_.uiMainManager_.gameUIManager_.questProgressCnt_++;
                                    }
                                }
                            }

                            // The gold drop chance uses the same tenths-of-a-percent scale and 0
                            // to 1000 roll as the hit chance, with the status bonus added after
                            // scaling.
                            int goldDropRate = (int)(targetEnemyUnitControl_.npcInfo_.goldDropRate_ * 10f);
                            goldDropRate += unitManager_.statusManager_.GetGoldDropRateUp();
                            if (goldDropRate >= Random.Range(0, 1001)) {
                                // 골드 획득
                                unitManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_GOLD_GET);
                                // The spread is drawn from 0 up to, but not including, half the
                                // base gold, then added or subtracted with equal chance. For
                                // example, base 20 gives a spread of 0 to 9, so 11 to 29 gold
                                // before bonuses.
                                int gainGoldRandom = Random.Range(0, targetEnemyUnitControl_.npcInfo_.getGold_ / 2);
                                int gainGoldPlus = Random.Range(0, 2);
                                int gainGold = 0;
                                if (gainGoldPlus == 0) {
                                    gainGold = targetEnemyUnitControl_.npcInfo_.getGold_ + gainGoldRandom;
                                }
                                else {
                                    gainGold = targetEnemyUnitControl_.npcInfo_.getGold_ - gainGoldRandom;
                                }

                                // The achievement gold bonus is cut to a whole percent, then
                                // applied with truncation: 25 gold at 10 percent gives 25 + 2 =
                                // 27.
                                int achievementAddGoldPercent = (int)unitManager_.statusManager_.achievementAddGold_;
                                gainGold += (int)(gainGold * (achievementAddGoldPercent / 100f));

                                stringBuilder_.Remove(0, stringBuilder_.Length);
                                string gainGoldString = string.Empty;
                                // Strong enemies use the same x2 and x4 rule and label as for
                                // experience, decided by the hero's HP at the moment of the kill.
                                if (targetEnemyUnitControl_.bStrong_)
                                {
                                    // 강력한 몬스터의 경우 골드 획득 2배
                                    gainGold *= 2;
									if (HeroGlobal.Instance.myHeroInfo_g.hp_ == 1) {
										gainGold *= 2;
										gainGoldString = stringBuilder_.AppendFormat("+{0} X4", gainGold / 4).ToString();
									}
									else {
										gainGoldString = stringBuilder_.AppendFormat("+{0} X2", gainGold / 2).ToString();
									}
                                }
                                else {
                                    gainGoldString = stringBuilder_.AppendFormat("+{0}", gainGold).ToString();
                                }

                                // The gold total is kept in PlayerPrefs under MyGold, and the UI
                                // receives both the old and the new totals.
                                int myGold = PlayerPrefs.GetInt("MyGold"); ;
                                PlayerPrefs.SetInt("MyGold", myGold + gainGold);
                                unitManager_.mainManager_.uiMainManager_.gameUIManager_.UpdateMyGold(myGold, myGold + gainGold);
                                unitManager_.mainManager_.achievementManager_.SetType9();
                                // The gold label appears 40 units above the unit.
                                effectPosition_ = myTransform_.localPosition;
                                effectPosition_.y += 40f;
                                unitManager_.mainManager_.uiMainManager_.gameUIManager_.CheckEnableUpgrade();
                                unitManager_.mainManager_.uiMainManager_.gameUIManager_.CreateGainGoldEffect(effectPosition_, gainGoldString, Color.yellow);

                            }
                            else {
                                // When no gold drops, a different sound plays; score is still
                                // awarded below.
                                unitManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_FIELD_HIT);
                            }

                            // 점수 획득
                            int gainScore = targetEnemyUnitControl_.npcInfo_.getScore_;

                            // Score is added on every kill, whether or not gold dropped.
                            int myScore = PlayerPrefs.GetInt("MyScore");
                            PlayerPrefs.SetInt("MyScore", myScore + gainScore);

                            unitManager_.mainManager_.uiMainManager_.gameUIManager_.UpdateMyScore(myScore, myScore + gainScore);

                            int highScore = PlayerPrefs.GetInt("HighScore");
                            // Only a strictly higher total replaces HighScore, and the hero's
                            // current head and body stand sprite names are saved with it.
                            if ((myScore + gainScore) > highScore) {
                                // 하이스코어 초과
                                PlayerPrefs.SetInt("HighScore", myScore + gainScore);

                                stringBuilder_.Remove(0, stringBuilder_.Length);
                                // Uses the first stand pose, which matches frame suffix 1.
                                string highScoreHeadImage = stringBuilder_.AppendFormat("{0}_Head_Stand1", HeroGlobal.Instance.myHeroInfo_g.headImageName_).ToString();
                                PlayerPrefs.SetString("HighScoreHeadImage", highScoreHeadImage);

                                stringBuilder_.Remove(0, stringBuilder_.Length);
                                string highScoreBodyImage = stringBuilder_.AppendFormat("{0}_Body_Stand1", HeroGlobal.Instance.myHeroInfo_g.bodyImageName_).ToString();
                                PlayerPrefs.SetString("HighScoreBodyImage", highScoreBodyImage);
                            }

                            // 생명력 회복
                            int lifeSteal = unitManager_.statusManager_.GetNpcLifeSteal();
                            // Life steal heals by the full lifeSteal amount on a coin flip from
                            // Random.Range(0, 2), which yields 0 or 1.
                            if (lifeSteal > 0) {
                                int lifeStealPer = Random.Range(0, 2);
                                if (lifeStealPer == 0) {
                                    unitManager_.SetPlayerHpUp(lifeSteal);
                                }
                            }

                            // 전체 몬스터 전멸
                            int thunderRate = unitManager_.statusManager_.GetThunderRate();
                            // This is a strict greater-than test against 0 to 1000: a thunderRate
                            // of 0 never triggers, and 1001 or more always does.
                            if (thunderRate > Random.Range(0, 1001)) {
                                unitManager_.KillFieldAllNpc();
                            }
                        }
                        else {
                            // On a miss, the enemy is set back to idle instead of being killed.
                            targetEnemyUnitControl_.SetIdleUnit();
                            unitManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_MISS);
                            // Missing against the enemy with id 4 feeds an achievement.
                            if (targetEnemyUnitControl_.npcInfo_.id_ == 4) {
                                unitManager_.mainManager_.achievementManager_.SetType6();
                            }

                            // HP is kept on the shared hero info; it is clamped at 0 and copied to
                            // the HP preference in both branches.
                            HeroGlobal.Instance.myHeroInfo_g.hp_--;
                            if (HeroGlobal.Instance.myHeroInfo_g.hp_ <= 0) {
                                HeroGlobal.Instance.myHeroInfo_g.hp_ = 0;
                                PlayerPrefs.SetInt("HP", HeroGlobal.Instance.myHeroInfo_g.hp_);
                                // hpSlotBar_ is indexed by the HP after the decrement: going from
                                // 3 to 2 shakes slot 2, and reaching 0 shakes slot 0.
                                iTween.ShakePosition(unitManager_.mainManager_.uiMainManager_.gameUIManager_.hpSlotBar_[HeroGlobal.Instance.myHeroInfo_g.hp_], iTween.Hash("x", 0.01f, "y", 0.01f, "z", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCirc));
                                // The HP display refreshes at 0.35 s, just after the 0.3 s slot
                                // shake ends.
                                Invoke("UpdateMyHp", 0.35f);

                                // Knocks the unit back 60 units along x toward the middle. A unit
                                // at x 150 moves to 90, while one at x -20 or 0 moves to 40 or 60.
                                float nextX = myTransform_.localPosition.x;
                                if (myTransform_.localPosition.x > 0f) {
                                    nextX -= 60f;
                                }
                                else {
                                    nextX += 60f;
                                }
                                iTween.MoveTo(gameObject, iTween.Hash("isLocal", true, "x", nextX, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCirc));
                                // ShakePlayer, with its red -1 text, fires as the 0.3 s knockback
                                // tween finishes.
                                Invoke("ShakePlayer", 0.3f);
                                PlayerPrefs.SetInt("CompleteGame", 0);
                                unitManager_.mainManager_.uiMainManager_.gameUIManager_.SetGameOver(1f);
                                // Returning here skips the arrival handling below, so no return to
                                // idle is scheduled on game over.
                                return;
                            }
                            else {
                                PlayerPrefs.SetInt("HP", HeroGlobal.Instance.myHeroInfo_g.hp_);
                                iTween.ShakePosition(unitManager_.mainManager_.uiMainManager_.gameUIManager_.hpSlotBar_[HeroGlobal.Instance.myHeroInfo_g.hp_], iTween.Hash("x", 0.01f, "y", 0.01f, "z", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCirc));
                                Invoke("UpdateMyHp", 0.35f);

                                float nextX = myTransform_.localPosition.x;
                                if (myTransform_.localPosition.x > 0f) {
                                    nextX -= 60f;
                                }
                                else {
                                    nextX += 60f;
                                }
                                iTween.MoveTo(gameObject, iTween.Hash("isLocal", true, "x", nextX, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCirc));
                                Invoke("ShakePlayer", 0.3f);
                            }
                        }
                    }

                    // NPC를 공격한 것이라면 아이들 상태 모션으로 돌아간다
                    unitState_ = STATE_NOTHING;
                    // Freezing the unit in STATE_NOTHING for moveEndAfterWaitTime_ stops animation
                    // and movement, and makes AttackEnemy refuse until ChangeIdleState runs.
                    frameInterval_ = 0.2f;
                    Invoke("ChangeIdleState", moveEndAfterWaitTime_);
                }
            }
        }
	}

    // 자신의 HP를 감소시킨다
    public void DemageHp() {
        // Applies the same one-HP loss, slot shake, knockback and delayed ShakePlayer as a missed
        // attack, but leaves the unit's state alone. At 0 HP it refreshes the HP display at once
        // and again after 0.35 s, and starts game over without writing CompleteGame.
        unitManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_MISS);
        HeroGlobal.Instance.myHeroInfo_g.hp_--;
        if (HeroGlobal.Instance.myHeroInfo_g.hp_ <= 0) {
            HeroGlobal.Instance.myHeroInfo_g.hp_ = 0;
            PlayerPrefs.SetInt("HP", HeroGlobal.Instance.myHeroInfo_g.hp_);
            unitManager_.mainManager_.uiMainManager_.gameUIManager_.UpdateMyHp();
            iTween.ShakePosition(unitManager_.mainManager_.uiMainManager_.gameUIManager_.hpSlotBar_[HeroGlobal.Instance.myHeroInfo_g.hp_], iTween.Hash("x", 0.01f, "y", 0.01f, "z", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCirc));
            Invoke("UpdateMyHp", 0.35f);

            float nextX = myTransform_.localPosition.x;
            if (myTransform_.localPosition.x > 0f) {
                nextX -= 60f;
            }
            else {
                nextX += 60f;
            }
            iTween.MoveTo(gameObject, iTween.Hash("isLocal", true, "x", nextX, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCirc));
            Invoke("ShakePlayer", 0.3f);
            unitManager_.mainManager_.uiMainManager_.gameUIManager_.SetGameOver(1f);
        }
        else {
            PlayerPrefs.SetInt("HP", HeroGlobal.Instance.myHeroInfo_g.hp_);
            iTween.ShakePosition(unitManager_.mainManager_.uiMainManager_.gameUIManager_.hpSlotBar_[HeroGlobal.Instance.myHeroInfo_g.hp_], iTween.Hash("x", 0.01f, "y", 0.01f, "z", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCirc));
            Invoke("UpdateMyHp", 0.35f);
            
            float nextX = myTransform_.localPosition.x;
            if (myTransform_.localPosition.x > 0f) {
                nextX -= 60f;
            }
            else {
                nextX += 60f;
            }
            iTween.MoveTo(gameObject, iTween.Hash("isLocal", true, "x", nextX, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCirc));
            Invoke("ShakePlayer", 0.3f);
        }
    }

    /// <summary>
    /// A named method so that Invoke can call it after a delay.
    /// </summary>
    private void UpdateMyHp() {
        unitManager_.mainManager_.uiMainManager_.gameUIManager_.UpdateMyHp();
    }

    /// <summary>
    /// Shows a red -1 50 units above the unit, then shakes the whole unit for 0.3 s.
    /// </summary>
    private void ShakePlayer() {
        demagePosition_ = myTransform_.localPosition;
        demagePosition_.y += 50f;
        unitManager_.CreateBattleTextEffect(demagePosition_, "-1", Color.red);
        iTween.ShakePosition(gameObject, iTween.Hash("x", 0.01f, "y", 0.01f, "z", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCirc));
    }

    /// <summary>
    /// Shows a green +n 50 units above the unit; for example, upHp 3 gives +3. It only shows text
    /// and changes no HP.
    /// </summary>
    public void SetHpUpText(int upHp) {
        demagePosition_ = myTransform_.localPosition;
        demagePosition_.y += 50f;
        stringBuilder_.Remove(0, stringBuilder_.Length);
        string hpUpString = stringBuilder_.AppendFormat("+{0}", upHp).ToString();
        unitManager_.CreateBattleTextEffect(demagePosition_, hpUpString, Color.green);
    }

    /// <summary>
    /// Restarting the behaviour timer means an idle unit waits a full behaviourInterval_ before its
    /// next random action, whether this was called directly or through Invoke after an attack.
    /// </summary>
    public void ChangeIdleState() {
        SetUnitState(STATE_IDLE);
        PlayAnimaion();
        SetUnitBehaviour();
    }
    
    /// <summary>
    /// Shows the given text at expBarCenterPosition_ in white.
    /// </summary>
    public void OnExpMoveEffectComplete1(string strExp) {
        unitManager_.CreateBattleTextEffectGainExp(expBarCenterPosition_, strExp, Color.white);
    }

    /// <summary>
    /// Adds gainExp to the stored BattlePower and passes the new total and the gain to the UI; for
    /// example, 1200 stored plus 45 gives 1245.
    /// </summary>
    public void OnExpMoveEffectComplete2(int gainExp) {
        int battlePower = PlayerPrefs.GetInt("BattlePower") + gainExp;
        PlayerPrefs.SetInt("BattlePower", battlePower);
        unitManager_.mainManager_.uiMainManager_.gameUIManager_.UpdateBattlePower(battlePower, gainExp);
    }

    /// <summary>
    /// Returns false with no side effects while the unit is frozen or already rushing, or before
    /// the game starts. Otherwise it locks in the enemy's current position as the destination, so
    /// an enemy that moves afterwards is not followed.
    /// </summary>
    public bool AttackEnemy(EnemyUnitControl enemyUnitControl) {
        if (unitState_ == STATE_NOTHING || unitState_ == STATE_TARGET_MOVE) {
            return false;
        }
        if (unitManager_.mainManager_.bStart_ == false) {
            return false;
        }

        targetEnemyUnitControl_ = enemyUnitControl;

        moveEndPosition_.x = enemyUnitControl.myTransform_.localPosition.x;
        moveEndPosition_.y = enemyUnitControl.myTransform_.localPosition.y;

        float x = 0f;
        float y = 0f;
        // The absolute gap on each axis is measured, and the larger gap picks the facing, with
        // ties going to the horizontal side. For example, gaps of 80 in x and 120 in y give UP or
        // DOWN.
        if (myTransform_.localPosition.x >= enemyUnitControl.myTransform_.localPosition.x) {
            x = myTransform_.localPosition.x - enemyUnitControl.myTransform_.localPosition.x;
        }
        else {
            x = enemyUnitControl.myTransform_.localPosition.x - myTransform_.localPosition.x;
        }
        if (myTransform_.localPosition.y >= enemyUnitControl.myTransform_.localPosition.y) {
            y = myTransform_.localPosition.y - enemyUnitControl.myTransform_.localPosition.y;
        }
        else {
            y = enemyUnitControl.myTransform_.localPosition.y - myTransform_.localPosition.y;
        }
        if (x >= y) {
            // x의 기울기가 훨씬 더 크다
            if (myTransform_.localPosition.x >= enemyUnitControl.myTransform_.localPosition.x) {
                targetDirection_ = TARGET_DIRECTION_LEFT;
            }
            else {
                targetDirection_ = TARGET_DIRECTION_RIGHT;
            }
        }
        else {
            // Larger y counts as up, so an enemy at a lower or equal y means facing DOWN.
            if (myTransform_.localPosition.y >= enemyUnitControl.myTransform_.localPosition.y) {
                targetDirection_ = TARGET_DIRECTION_DOWN;
            }
            else {
                targetDirection_ = TARGET_DIRECTION_UP;
            }
        }

        // The launch effect sits 2 units right of and 55 units below the unit.
        effectPosition_ = myTransform_.localPosition;
        effectPosition_.x += 2f;
        effectPosition_.y -= 55f;
        moveStartEffect_.CreateEffect(effectPosition_, "effect1_", 3, 0.1f, false, 0f);
        // Freezing here holds the unit still during the 0.3 s wind-up and stops a second
        // AttackEnemy call from taking over the target.
        unitState_ = STATE_NOTHING;

        unitSprites_[0].gameObject.transform.localPosition = moveEffectStartPosition_;
        unitSprites_[1].gameObject.transform.localPosition = moveEffectStartPosition_;
        
        
        // Stand sprites are shown during the wind-up whatever the facing; SetUnitState swaps in
        // the directional ones when the rush begins.
        for (int i = 0; i < MAX_FRAME_CNT; i++) {
            stringBuilder_.Remove(0, stringBuilder_.Length);
            headSpriteNames_[i] = stringBuilder_.AppendFormat("{0}_Head_Stand{1}", HeroGlobal.Instance.myHeroInfo_g.headImageName_, frameIndex_[i]).ToString();
        }
        for (int i = 0; i < MAX_FRAME_CNT; i++) {
            stringBuilder_.Remove(0, stringBuilder_.Length);
            bodySpriteNames_[i] = stringBuilder_.AppendFormat("{0}_Body_Stand{1}", HeroGlobal.Instance.myHeroInfo_g.bodyImageName_, frameIndex_[i]).ToString();
        }
        unitSprites_[0].spriteName = headSpriteNames_[0];
        unitSprites_[1].spriteName = bodySpriteNames_[0];

        enemyTouchEffect_.CreateEffect(targetEnemyUnitControl_.myTransform_.localPosition, "effect3_", 4, 0.05f, false, 0f);

        // WaitAndMove starts the rush after 0.3 s, and only then is STATE_TARGET_MOVE set.
        Invoke("WaitAndMove", 0.3f);
        return true;
    }

    /// <summary>
    /// Restores the sprite offset, then SetUnitState computes the rush speed from the current
    /// distance and picks the facing sprites. The end point is the one AttackEnemy stored.
    /// </summary>
    private void WaitAndMove() {
        unitSprites_[0].gameObject.transform.localPosition = moveEffectEndPosition_;
        unitSprites_[1].gameObject.transform.localPosition = moveEffectEndPosition_;

        SetUnitState(STATE_TARGET_MOVE);
        PlayAnimaion();
        SetUnitBehaviour();
    }

    /// <summary>
    /// Rebuilds the idle sprites from the current hero image names and restarts the idle clock, in
    /// the same order as UpdateResource and ChangeIdleState.
    /// </summary>
    public void SetUnitInfo(int heroId) {
        SetUnitState(STATE_IDLE);
        PlayAnimaion();
        SetUnitBehaviour();
    }

    public void UpdateResource() {
        SetUnitState(STATE_IDLE);
        PlayAnimaion();
        SetUnitBehaviour();
    }

    public void SetContinueUnitInfo(int heroId) { 
    }

    public void SetUnitBehaviour() {
        // 유닛 행동 타이머 시작
        behaviourTimer_.Start();
    }

    /// <summary>
    /// Resets the lerp and the animation speed for every state, so calling it mid-move restarts the
    /// move from the current position.
    /// </summary>
    private void SetUnitState(int state) {
        string bodyModify = string.Empty;
        string headModify = string.Empty;
        
        unitState_ = state;
        frameInterval_ = 0.2f;
        moveLerpTime_ = 0;

        // Walk speed is 0.4 plus the move speed bonus, in lerp units per second; with a bonus of
        // 0.1, a 100-unit step takes 2 s.
        moveSpeed_ = DEFALT_MOVE_SPEED_TIME + unitManager_.statusManager_.GetMoveSpeedUp();

        if (unitState_ == STATE_TARGET_MOVE) {
            float distance = 0f;
            if (targetEnemyUnitControl_ != null) {
                distance = Vector3.Distance(targetEnemyUnitControl_.myTransform_.localPosition, myTransform_.localPosition);
            }
            // Closer targets are reached faster. The distance is truncated to an int, so at 280
            // units x is 1000, and with no bonus the speed is 0.8 + 5 = 5.8, a rush of about 0.17
            // s.
            int x = 1280 - (int)distance;
            moveSpeed_ = 0.8f + unitManager_.statusManager_.GetMoveSpeedUp() + (x * 0.005f);
            frameInterval_ = 0.05f;
        }

        moveStartPosition_.x = myTransform_.localPosition.x;
        moveStartPosition_.y = myTransform_.localPosition.y;

        // IDLE keeps the previous moveEndPosition_, which has no effect because FixedUpdate does
        // not move an idle unit.
        if (unitState_ == STATE_IDLE) {
            bodyModify = "_Body_Stand";
            headModify = "_Head_Stand";
        }
        else if (unitState_ == STATE_TARGET_MOVE) {
            if (targetDirection_ == TARGET_DIRECTION_DOWN) {
                bodyModify = "_Body_Stand";
                headModify = "_Head_Stand";
            }
            else if (targetDirection_ == TARGET_DIRECTION_UP) {
                bodyModify = "_Body_Back";
                headModify = "_Head_Back";
            }
            else {
                bodyModify = "_Body_Left";
                headModify = "_Head_Left";
            }
        }
        else if (unitState_ == STATE_UP_MOVE) {
            bodyModify = "_Body_Back";
            headModify = "_Head_Back";
            moveEndPosition_.x = moveStartPosition_.x;
            moveEndPosition_.y = moveStartPosition_.y + 100f;
        }
        else if (unitState_ == STATE_DOWN_MOVE) {
            bodyModify = "_Body_Stand";
            headModify = "_Head_Stand";
            moveEndPosition_.x = moveStartPosition_.x;
            moveEndPosition_.y = moveStartPosition_.y - 100f;
        }
        else if (unitState_ == STATE_LEFT_MOVE) {
            bodyModify = "_Body_Left";
            headModify = "_Head_Left";
            moveEndPosition_.x = moveStartPosition_.x - 100f;
            moveEndPosition_.y = moveStartPosition_.y;
        }
        else if (unitState_ == STATE_RIGHT_MOVE) {
            // Same left-facing sprites as LEFT; the horizontal mirror applied in PlayAnimaion
            // turns them to the right.
            bodyModify = "_Body_Left";
            headModify = "_Head_Left";
            moveEndPosition_.x = moveStartPosition_.x + 100f;
            moveEndPosition_.y = moveStartPosition_.y;
        }

        // Each name is the image name, then the pose modifier, then the frame suffix. A head image
        // H facing up yields H_Head_Back1, H_Head_Back2, H_Head_Back1, H_Head_Back3.
        for (int i = 0; i < MAX_FRAME_CNT; i++) {
            stringBuilder_.Remove(0, stringBuilder_.Length);
            headSpriteNames_[i] = stringBuilder_.AppendFormat("{0}{1}{2}", HeroGlobal.Instance.myHeroInfo_g.headImageName_, headModify, frameIndex_[i]).ToString();
        }
        for (int i = 0; i < MAX_FRAME_CNT; i++) {
            stringBuilder_.Remove(0, stringBuilder_.Length);
            bodySpriteNames_[i] = stringBuilder_.AppendFormat("{0}{1}{2}", HeroGlobal.Instance.myHeroInfo_g.bodyImageName_, bodyModify, frameIndex_[i]).ToString();
        }
        // Shows frame 0 immediately instead of waiting for the next frame tick.
        unitSprites_[0].spriteName = headSpriteNames_[0];
        unitSprites_[1].spriteName = bodySpriteNames_[0];
    }

    /// <summary>
    /// Mirrors both sprites for a rightward walk or a rightward target. Resetting frameCnt_ makes
    /// the next frame tick show index 0 again.
    /// </summary>
    private void PlayAnimaion() {
        if (unitState_ == STATE_RIGHT_MOVE || targetDirection_ == TARGET_DIRECTION_RIGHT) {
            for (int i = 0; i < 2; i++) {
                unitSprites_[i].flip = UIBasicSprite.Flip.Horizontally;
            }
        }
        else {
            for (int j = 0; j < 2; j++) {
                unitSprites_[j].flip = UIBasicSprite.Flip.Nothing;
            }
        }

        frameCnt_ = 0;
    }
}
