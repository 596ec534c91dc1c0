/*
 * Runs one round of the herb-hitting game as the Play state. Act polls input to fire the rabbit's
 * "Hit" trigger and steps a two-phase loop: in idle it waits for the woman animator's Idle state
 * and asks for a herb or no herb, and in hit it reads flags on aesWoman and aesRabbit to score a
 * herb hit or punish a hand hit, then clears them. Reason ticks the countdown of the chosen mode;
 * once time runs out, or in Unlimited mode a hand is hit, InitGameOver saves the score, and after
 * a three-second delay GameOver requests Transition.End. comboCount drives SetupLevel, which
 * speeds up the animators and shortens levelTime, the per-drop timer of Unlimited mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class Play : FSMState
{
    /// <summary>
    /// idle means a new drop is about to be requested; hit means the outcome of the current drop is
    /// still pending.
    /// </summary>
    enum GameState
    {
        idle, hit
    }

    enum DropObject
    {
        herb, none
    }

    enum Levels
    {
        zero, one, two, three, four
    }

    GameState currentState;
    Levels currentLevel;
    SkinSOManager skinSOManager;

    /// <summary>
    /// Guards the one-time object lookup in DoBeforeEntering.
    /// </summary>
    bool isAllRefSetting = false;

    Transform rootTransform;
    GameObject timesUp;
    Text scoreText, timeCounterText;

    Transform gameRootTransform;
    GameObject herb;

    Animator cameraAnim;
    AnimatorStateInfo currentAnimState;
    bool isGameOver;

    /// <summary>
    /// In Time mode gameTimer holds the seconds left in the whole round; in Unlimited mode it is
    /// refilled to levelTime for each drop. gameOverDelayTimer accumulates time after the game
    /// ends.
    /// </summary>
    float gameOverDelayTimer, gameTimer;
    float levelTime;

    /// <summary>
    /// comboCount rises by 1 per herb hit and falls by 5 per hand hit, and SetupLevel divides it by
    /// 10. In Unlimited mode a single hand hit in hitHandScore ends the game.
    /// </summary>
    int score, hitHandScore, comboCount;

    Transition goNextState;

    public Play()
    {
        stateID = StateID.Play;
    }
    /// <summary>
    /// Resets all round counters so a replay starts from zero; it reads herb and timesUp, so
    /// DoBeforeEntering must have resolved them first. In Unlimited mode the timer starts at the
    /// levelTime of 3, and UnlimitedMode is called once so the counter text updates right away.
    /// </summary>
    public override void Init()
    {
        currentState = GameState.idle;

        goNextState = Transition.Play;
        isGameOver = false;

        gameTimer = 0;
        levelTime = 3;
        gameOverDelayTimer = 0;
        score = 0;
        hitHandScore = 0;
        comboCount = 0;

        herb.SetActive(false);
        timesUp.SetActive(false);

        currentLevel = Levels.one;
        switch (SimpleSingleton<MainProcess>.Instance.currentGameMode)
        {
            case MainProcess.GameMode.Time:
                gameTimer = 90;
                break;
            case MainProcess.GameMode.Unlimited:
                gameTimer = levelTime;
                UnlimitedMode();
                break;
        }
    }

    public override void Reason()
    {
        switch (SimpleSingleton<MainProcess>.Instance.currentGameMode)
        {
            case MainProcess.GameMode.Time:
                TimeMode();
                break;
            case MainProcess.GameMode.Unlimited:
                UnlimitedMode();
                break;
        }

        // Transition.Play is the stay value; only GameOver changes it, to End.
        if(goNextState != Transition.Play)
        {
            SimpleSingleton<MainProcess>.Instance.SetTransition(goNextState);
        }
    }

    public override void Act()
    {
        // After game over, input and the hit loop stop and only the delay timer runs.
        if(isGameOver)
        {
            GameOver();
            return;
        }

        // The Space key and the start of the first touch fire the same "Hit" trigger, so keyboard
        // and touch play alike.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            //Hit function
            SimpleSingleton<MainProcess>.Instance.rabbitAnim.SetTrigger(Animator.StringToHash("Hit"));
        }

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                SimpleSingleton<MainProcess>.Instance.rabbitAnim.SetTrigger(Animator.StringToHash("Hit"));
            }
        }

        currentAnimState = SimpleSingleton<MainProcess>.Instance.womanAnim.GetCurrentAnimatorStateInfo(0);
        switch (currentState)
        {
            case GameState.idle:
                //whole animition start
                int point = UnityEngine.Random.Range(0, 10);
                int dropobject = point < 6 ? (int)DropObject.herb : (int)DropObject.none;
                //better to refresh the timeCounter before every cicle of idle animation
                if (SimpleSingleton<MainProcess>.Instance.currentGameMode == MainProcess.GameMode.Unlimited)
                {
                    gameTimer = levelTime;
                    timeCounterText.text = gameTimer.ToString("0.00");
                }                   

                // The drop is requested only while the woman animator is in Base Layer.Idle; until
                // then the state stays idle and each frame's random draw is discarded.
                if (currentAnimState.fullPathHash == Animator.StringToHash("Base Layer.Idle"))
                {
                    SimpleSingleton<MainProcess>.Instance.womanAnim.SetInteger("drop", dropobject);
                    currentState = GameState.hit;
                }
                break;
            case GameState.hit:
                //hit the herb
                if (SimpleSingleton<MainProcess>.Instance.aesWoman.isWomanHerbDroped)
                {
                    // Once the herb has dropped, "drop" is cleared to -1 so the animator does not
                    // repeat it, and the state waits here until aesRabbit reports a hit.
                    herb.SetActive(true);
                    SimpleSingleton<MainProcess>.Instance.womanAnim.SetInteger("drop", -1);

                    if (SimpleSingleton<MainProcess>.Instance.aesRabbit.isRabbitHitted)
                    {
                        //sound fx
                        SimpleSingleton<SoundManager>.Instance.PlaySoundFX(SimpleSingleton<MainProcess>.Instance.skinSOManager.data[SimpleSingleton<MainProcess>.Instance.SkinIndex].characterSoundFX.soundFX_knock);
                        cameraAnim.SetTrigger("herb");
                        //play the leaf animation
                        SimpleSingleton<MainProcess>.Instance.leafAnim.SetTrigger("leaf");
                        // A herb hit adds 1 to both score and comboCount; both flags are cleared
                        // before returning to idle so the same hit is not counted again on the
                        // next frame.
                        score++;
                        comboCount++;
                        herb.SetActive(false);

                        //reset
                        SimpleSingleton<MainProcess>.Instance.aesRabbit.isRabbitHitted = false;
                        SimpleSingleton<MainProcess>.Instance.aesWoman.isWomanHerbDroped = false;
                        currentState = GameState.idle;
                    }
                }

                //hit the hand
                if (SimpleSingleton<MainProcess>.Instance.aesWoman.isWomanHandDroped)
                {
                    //for better experience, if player hit the rabbit correctly and hit the hand, player can refresh the timer just now
                    if (SimpleSingleton<MainProcess>.Instance.currentGameMode == MainProcess.GameMode.Unlimited)
                    {
                        gameTimer = levelTime;
                        timeCounterText.text = gameTimer.ToString("0.00");
                    }
                    
                    //把骨骼状态变空
                    SimpleSingleton<MainProcess>.Instance.womanAnim.SetInteger("drop", -1);

                    // The hand drop ends without penalty when the animator reaches Base
                    // Layer.WomanBack; clearing the flag lets the next cycle start fresh.
                    if (currentAnimState.fullPathHash == Animator.StringToHash("Base Layer.WomanBack"))
                    {
                        SimpleSingleton<MainProcess>.Instance.aesWoman.isWomanHandDroped = false;
                        currentState = GameState.idle;
                    }

                    // A hit while aesWoman.canHit is true costs 1 point and 5 combo and counts a
                    // hand hit. In Unlimited mode UnlimitedMode then ends the round because
                    // hitHandScore is above 0; in Time mode play goes on and comboCount can drop
                    // below zero.
                    if (SimpleSingleton<MainProcess>.Instance.aesRabbit.isRabbitHitted && SimpleSingleton<MainProcess>.Instance.aesWoman.canHit)
                    {
                        //sound fx
                        SimpleSingleton<SoundManager>.Instance.PlaySoundFX(SimpleSingleton<MainProcess>.Instance.skinSOManager.data[SimpleSingleton<MainProcess>.Instance.SkinIndex].characterSoundFX.soundFX_womanScream);
                        cameraAnim.SetTrigger("hand");
                        score--;
                        hitHandScore++;
                        comboCount -= 5;

                        //play the hit host animation
                        SimpleSingleton<MainProcess>.Instance.womanAnim.SetTrigger("Hitted");

                        SimpleSingleton<MainProcess>.Instance.aesWoman.isWomanHandDroped = false;
                        SimpleSingleton<MainProcess>.Instance.aesRabbit.isRabbitHitted = false;
                        currentState = GameState.idle;
                    }
                }
                break;
        }
        // The level is recomputed every frame from comboCount, so losing combo also slows the game
        // back down.
        SetupLevel();
        scoreText.text = score.ToString();
    }

    /// <summary>
    /// Finds the play UI under gameStep[3] and the scene objects under "Game" and "CameraRoot"
    /// once. It also stores the rabbit and woman animators on MainProcess, replacing the references
    /// it held before.
    /// </summary>
    public override void DoBeforeEntering()
    {
        if (!isAllRefSetting)
        {
            rootTransform = SimpleSingleton<MainProcess>.Instance.gameStep[3].transform;
            timesUp = rootTransform.Find("timesUp").gameObject;
            scoreText = rootTransform.Find("scoreImage/Text").GetComponent<Text>();
            timeCounterText = rootTransform.Find("timeCounterImage/Text").GetComponent<Text>();

            gameRootTransform = GameObject.Find("Game").transform;
            SimpleSingleton<MainProcess>.Instance.rabbitAnim = gameRootTransform.Find("Rabbit").GetComponent<Animator>();
            SimpleSingleton<MainProcess>.Instance.womanAnim = gameRootTransform.Find("Woman").GetComponent<Animator>();
            herb = gameRootTransform.Find("Herb").gameObject;

            cameraAnim = GameObject.Find("CameraRoot").GetComponent<Animator>();
            isAllRefSetting = true;
        }
    }

    public override void DoBeforeLeaving()
    {

    }

    void TimeMode()
    {
        // Clamp with the timer as its own maximum only lifts negative values to 0, so the
        // countdown never shows below zero.
        gameTimer -= Time.deltaTime;
        gameTimer = Mathf.Clamp(gameTimer, 0, gameTimer);
        //timer UI
        float time = gameTimer % 3600;
        string min = ((int)time / 60).ToString("00");
        string sec = ((int)time % 60).ToString("00");
        
        timeCounterText.text = min + ":" + sec;
        
        // The !isGameOver check makes InitGameOver run once, although Reason keeps calling this
        // every frame after time is up.
        if (gameTimer <= 0 && !isGameOver)
        {
            InitGameOver();
        }
    }

    void UnlimitedMode()
    {
        //倒数计时器
        gameTimer -= Time.deltaTime;
        gameTimer = Mathf.Clamp(gameTimer, 0, gameTimer);
        //timer UI
        timeCounterText.text = gameTimer.ToString("0.00");

        //condition will be game over:  hit the hand or over the timer
        if (hitHandScore > 0 || gameTimer <= 0)
        {
            if (!isGameOver)
            {
                InitGameOver();
            }
        }
    }

    /// <summary>
    /// Integer division maps comboCount to a level: 23 gives 2, so Levels.two sets speeds 1.8, 1.8
    /// and 1.5 and a levelTime of 1.5. A quotient outside zero to four, such as from a combo of 50
    /// or of -10, matches no case and keeps the previous speeds and levelTime.
    /// </summary>
    void SetupLevel()
    {
        //connot acceid level5
        currentLevel = (Levels)(comboCount / 10);
        switch (currentLevel)
        {
            case Levels.zero:
                SimpleSingleton<MainProcess>.Instance.rabbitAnim.speed = 1f;
                SimpleSingleton<MainProcess>.Instance.womanAnim.speed = 1f;
                SimpleSingleton<MainProcess>.Instance.leafAnim.speed = 1f;
                levelTime = 3f;
                break;
            case Levels.one:
                SimpleSingleton<MainProcess>.Instance.rabbitAnim.speed = 1.3f;
                SimpleSingleton<MainProcess>.Instance.womanAnim.speed = 1.3f;
                SimpleSingleton<MainProcess>.Instance.leafAnim.speed = 1.3f;
                levelTime = 2f;
                break;
            case Levels.two:
                SimpleSingleton<MainProcess>.Instance.rabbitAnim.speed = 1.8f;
                SimpleSingleton<MainProcess>.Instance.womanAnim.speed = 1.8f;
                SimpleSingleton<MainProcess>.Instance.leafAnim.speed = 1.5f;
                levelTime = 1.5f;
                break;
            case Levels.three:
                SimpleSingleton<MainProcess>.Instance.rabbitAnim.speed = 2.2f;
                SimpleSingleton<MainProcess>.Instance.womanAnim.speed = 2.2f;
                SimpleSingleton<MainProcess>.Instance.leafAnim.speed = 1.8f;
                levelTime = 1f;
                break;
            case Levels.four:
                SimpleSingleton<MainProcess>.Instance.rabbitAnim.speed = 2.5f;
                SimpleSingleton<MainProcess>.Instance.womanAnim.speed = 2.5f;
                SimpleSingleton<MainProcess>.Instance.leafAnim.speed = 2f;
                levelTime = .85f;
                break;
        }
    }

    /// <summary>
    /// Plays the times-up sound, copies score into totalGameScore and stores the record, then shows
    /// the times-up banner and puts the rabbit and woman back to speed 1 with no pending drop.
    /// </summary>
    void InitGameOver()
    {
        isGameOver = true;

        SimpleSingleton<SoundManager>.Instance.timesUpSound();       

        SimpleSingleton<MainProcess>.Instance.totalGameScore = score;     
        SendRecord();

        // bunny and people go back to idle
        timesUp.SetActive(true);
        herb.SetActive(false);
        SimpleSingleton<MainProcess>.Instance.rabbitAnim.speed = 1f;
        SimpleSingleton<MainProcess>.Instance.womanAnim.speed = 1f;
        SimpleSingleton<MainProcess>.Instance.womanAnim.SetInteger("drop", -1);
    }

    /// <summary>
    /// After more than 3 seconds past InitGameOver, the woman animator is sent back to Idle and
    /// Transition.End is requested, which Reason then applies.
    /// </summary>
    void GameOver()
    {
        gameOverDelayTimer += Time.deltaTime;

        //delay
        if (gameOverDelayTimer > 3)
        {
            SimpleSingleton<MainProcess>.Instance.womanAnim.SetTrigger("Idle");
            goNextState = Transition.End;
        }
    }

    /// <summary>
    /// Adds the run's {score, name} to the saved local leaderboard of the current GameMode and
    /// posts RecordScore, which AchievementManager listens for.
    /// </summary>
    void SendRecord()
    {
        // Parses the saved leaderboard that Menu.CheckLocalData seeds. The new record is appended
        // without sorting, and the whole leaderboard is written back and mirrored into
        // MainProcess.localLeaderboard.
        MainProcess.Response<MainProcess.LeaderboardObject> localLeaderboard = JsonUtility.FromJson<MainProcess.Response<MainProcess.LeaderboardObject>>(PlayerPrefs.GetString("newLocalLeaderboardData"));
        MainProcess.LeaderboardObject record = new MainProcess.LeaderboardObject();
        record.score = score;
        record.name = SimpleSingleton<MainProcess>.Instance.PlayerName;
        if (SimpleSingleton<MainProcess>.Instance.currentGameMode == MainProcess.GameMode.Time)
            localLeaderboard.TimeMode.Add(record);
        else
            localLeaderboard.UnlimitedMode.Add(record);
        SimpleSingleton<MainProcess>.Instance.localLeaderboard = localLeaderboard;
        PlayerPrefs.SetString("newLocalLeaderboardData", JsonUtility.ToJson(localLeaderboard));

        // The final score travels in the notification payload under the "Score" key.
        System.Collections.Generic.Dictionary<string, object> data = new System.Collections.Generic.Dictionary<string, object>();
        data["Score"] = score;
        NotificationCenter.Instance.PostNotification(NotificationCenter.EventName.RecordScore, data);
    }
}
