/*
 * Runs the menus, rounds and scoring for one-player, challenge and two-player play, and is the hub
 * that UI buttons and Update's key input call into. A round starts from GameReady or a challenge
 * picker: the title cubes are hidden, each PlayerController is asked for its next poem, and
 * FloorManager2 builds the floor after a short delay. FinishGame then turns each finish into a
 * win, a retry prompt or, in two-player mode, a time comparison with a handicap. Pause,
 * end-confirm and clear-records states are kept as flags, and Escape handling and the confirm
 * buttons read them to decide which panel to close. Cleared challenge poems are saved through
 * GameSL, and the background tracks are swapped by a shared fade coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class GameManager2 : MonoBehaviour
{
    // game control
    public CubeSpawner cubeSpawner;
    public PoemController poemController;
    public FloorManager2 floorManager;
    public GameSL gameSL;
    /// <summary>
    /// Found in Start by scene object name, not set in the Inspector, so an object with that name
    /// and an AudioManager component must exist in the scene.
    /// </summary>
    private AudioManager audioManager;
    /// <summary>
    /// When set, Start shows the poem slider so that OnSliderChange can pick any poem index.
    /// </summary>
    public bool isTesting;
    public bool isSingle;
    public bool isSelectingSingleDifficulty;

    /// <summary>
    /// Set by PauseGame and cleared by ContinueGame or by a new round; Escape handling and
    /// UnConfirmButton both branch on it.
    /// </summary>
    public bool gameIsPaused;
    public bool gameIsActive;
    /// <summary>
    /// Two-player only: set once both sides have recorded times, which makes Escape and
    /// ContinueGame move on to NextGame instead of pausing.
    /// </summary>
    bool hasWinner;
    /// <summary>
    /// Set by Retry and read once by InvokeInitiateSingleInSeconds, which clears it after choosing
    /// how to start the replay.
    /// </summary>
    bool isRetry;
    public bool isChallenging;
    public bool isConfirmingEnding;
    public bool isShowingAbout;
    public bool isLoading;
    public bool gameReady;
    /// <summary>
    /// Marks the open confirm dialog as the end-game one, so ConfirmButton reloads the scene and
    /// UnConfirmButton restores the continue/end buttons; both check it before isClearingRecords.
    /// </summary>
    public bool isEndingGame;
    public bool isClearingRecords;

    public int difficulty;
    public int difficulty1; // difficulty in 1p mode
    public int poemNo;
    public int poemNo1; // poemNo in 1p mode
    public int twoPlayerGrade;
    public int onePlayerGrade;
    /// <summary>
    /// Poem indices dealt this session, plus any cleared poems loaded when a challenge starts; each
    /// new round appends to it.
    /// </summary>
    public List<int> usedPoems;
    /// <summary>
    /// Challenge progress: distinct poem indices finished with at most one helped word, saved
    /// through GameSL each time it changes.
    /// </summary>
    public List<int> clearedPoems;

    public PlayerController[] player;
    public int[] slowMoveCount;
    /// <summary>
    /// Two-player round points per side; a draw gives a point to both sides.
    /// </summary>
    public int[] score;
    public int gameCount;
    /// <summary>
    /// Time.time when the current pause began; ContinueGame adds the elapsed span to
    /// pauseTimeTotal, which FinishGame subtracts from each play time.
    /// </summary>
    public float pauseTimePoint;
    public float pauseTimeTotal;
    public int shiMode;
    public int dynastyMode;


    // UI control
    public GameObject gameTitle;
    /// <summary>
    /// SetTitleCubeMovement sets entries 0 to 5, and HideGameTitleThenNextGame launches every
    /// entry.
    /// </summary>
    public GameObject[] gameTitleCubes;
    public GameObject cutoff;
    /// <summary>
    /// Two-player tracks: A plays during a round, the fade switches to B when the first side
    /// finishes, and NextGame fades back to A.
    /// </summary>
    public AudioSource background2pA;
    public AudioSource background2pB;
    public AudioSource backgroundMenu;
    public AudioSource background1p;
    public GameObject[] floorPoemInfo;
    /// <summary>
    /// Cached in Start from floorPoemInfo; NextGame writes each side's dynasty, poet and title
    /// here.
    /// </summary>
    TextMeshPro[] floorPoemInfoText;
    public GameObject[] win;
    public GameObject[] finish;
    public GameObject[] finishPoemInfo;
    TextMeshProUGUI[] finishPoemInfoText;
    public GameObject[] finalTime;
    public GameObject poemTitleSingleCanvas;
    public GameObject poemTitleSingleObject;
    public TextMeshPro poemTitleSingleText;
    public GameObject addOil;
    public GameObject[] finishTime;
    public GameObject[] scoreObject;
    public GameObject[] continueButtons;
    public GameObject continueEndButtonsCanvas;
    public GameObject p0ContinueEndButtonsCanvas;
    public GameObject p0SkipButton;
    public GameObject p0ContinuButton;
    public GameObject p0RetryButton;
    public GameObject p0EndButton;
    public GameObject challengeScoreCanvas;
    public GameObject challengeScoreObject;
    TextMeshProUGUI challengeScoreText;
    /// <summary>
    /// The number of poem indices player 0 accepts for the current challenge, counted when the
    /// challenge starts; the challenge is complete when ChallengeScore equals it.
    /// </summary>
    public int totalOfChallenge;
    public int ChallengeScore;
    /// <summary>
    /// NewGradeGame casts grade minus one into this enum, so the first six values must stay in
    /// grade order 1 to 6.
    /// </summary>
    public enum ChallengeMode {g1,g2,g3,g4,g5,g6,xian,sheng,jing,tang,han,song,mo};
    public ChallengeMode challengeMode;
    public GameObject challengeWinCanvas;
    public GameObject challengeNameObject;
    TextMeshProUGUI challengeNameText;
    public GameObject clearRecordButton;

    public GameObject[] controllButtonsCanvas;
    /// <summary>
    /// Two blocks of six markers: indices 0 to 5 belong to side 0 and 6 to 11 to side 1, as
    /// SetControllButtonsAndGradeGeese assumes.
    /// </summary>
    public GameObject[] gradeGeese;
    public GameObject[] startButton;
    public GameObject[] confirmButtonsCanvas;
    public GameObject difficultyButtonsCanvas;
    TextMeshProUGUI[] finishTimeText;
    TextMeshProUGUI[] finalTimeText;
    TextMeshProUGUI[] scoreText;
    public GameObject pausePanel;
    public GameObject topPausePanel;
    public GameObject settingsCanvas;
    public GameObject aboutCanvas;
    public GameObject challengeCanvas;
    public GameObject sliderCanvas;
    public Slider poemSlider;
    public GameObject sliderText;
    public Toggle soundToggle;
    public TMPro.TMP_Dropdown twoPlayerDropdown;

    /// <summary>
    /// Taken from poemController after PoemDataBase runs; every poem number in this class is an
    /// index into this list.
    /// </summary>
    private List<Poem> poems;

    public StyleEnum testStyle;
    public YanEnum testYan;

    public StyleEnum testStyle1;
    public YanEnum testYan1;

    // Start is called before the first frame update
    void Start()
    {
        SetTitleCubeMovement();
        // The database must be built before the list is read on the next line and before the test
        // slider range is set below.
        poemController.PoemDataBase();
        poems = poemController.poems;
        usedPoems = new List<int>();
        clearedPoems = new List<int>();
        audioManager = GameObject.Find("Audio Manager").GetComponent<AudioManager>();

        // Both controllers are made with new and a side index, even for one-player play, because
        // ResetUI reads player[1]'s current poem in every mode.
        player = new PlayerController[2];
        player[0] = new PlayerController(0);
        player[1] = new PlayerController(1);
        slowMoveCount = new int[2];

        // Each text component is fetched once here; the methods below only write to these cached
        // references.
        finishTimeText = new TextMeshProUGUI[2];
        finishTimeText[0] = finishTime[0].GetComponent<TextMeshProUGUI>();
        finishTimeText[1] = finishTime[1].GetComponent<TextMeshProUGUI>();

        finishPoemInfoText = new TextMeshProUGUI[2];
        finishPoemInfoText[0] = finishPoemInfo[0].GetComponent<TextMeshProUGUI>();
        finishPoemInfoText[1] = finishPoemInfo[1].GetComponent<TextMeshProUGUI>();

        challengeScoreText = challengeScoreObject.GetComponent<TextMeshProUGUI>();

        finalTimeText = new TextMeshProUGUI[2];
        finalTimeText[0] = finalTime[0].GetComponent<TextMeshProUGUI>();
        finalTimeText[1] = finalTime[1].GetComponent<TextMeshProUGUI>();

        scoreText = new TextMeshProUGUI[2];
        scoreText[0] = scoreObject[0].GetComponent<TextMeshProUGUI>();
        scoreText[1] = scoreObject[1].GetComponent<TextMeshProUGUI>();

        floorPoemInfoText = new TextMeshPro[3];
        floorPoemInfoText[0] = floorPoemInfo[0].GetComponent<TextMeshPro>();
        floorPoemInfoText[1] = floorPoemInfo[1].GetComponent<TextMeshPro>();

        challengeNameText = challengeNameObject.GetComponent<TextMeshProUGUI>();

        poemTitleSingleText = poemTitleSingleObject.GetComponent<TextMeshPro>();

        score = new int[2];
        
        gameIsActive = false;
        // Settings load before the toggle is set, so the toggle shows the saved sound state.
        gameSL.LoadSettings(); // sound
        soundToggle.isOn = audioManager.SoundOn; // sound
        backgroundMenu.Play();

        // In testing mode the slider covers every poem index, from 0 to poems.Count - 1.
        if (isTesting)
        {
            sliderCanvas.SetActive(true);
            poemSlider.enabled = true;
            poemSlider.minValue = 0;
            poemSlider.maxValue = poems.Count - 1;
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Escape acts only during an active game and handles one case per press, in priority
        // order: an open confirm dialog is closed first, then a pause is resumed, and otherwise a
        // round in progress is paused or a finished one is moved past.
        if (Input.GetKeyDown(KeyCode.Escape) && gameIsActive) {
            if (isConfirmingEnding || isClearingRecords)
            {
                UnConfirmButton(0);
                return;
            }
            if (gameIsPaused)
            {
                ContinueGame();
                return;
            }
            if (!isSingle && !hasWinner)
            {
                PauseGame(0);
                return;
            }
            if (!isSingle && hasWinner)
            {
                ContinueGame();
                return;
            }
            if (isSingle && !player[0].hasFinished)
            {
                PauseGame(0);
                return;
            }
            if (isSingle && player[0].hasFinished)
            {
                ContinueGame();
                return;
            }
        }

        // S and D mark a side as finished and ask the floor manager to solve that side's floor;
        // neither key checks gameIsActive.
        if (Input.GetKeyDown(KeyCode.S))
        {
            player[0].hasFinished = true;
            floorManager.Solve(0);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            player[1].hasFinished = true;
            floorManager.Solve(1);
        }

        // H and J request help for side 0 and side 1.
        if (Input.GetKeyDown(KeyCode.H))
        {
            player[0].Help();
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            player[1].Help();
        }

        // P pauses directly, without the mode and finish checks that Escape applies.
        if (Input.GetKeyDown(KeyCode.P))
        {
            PauseGame(0);
        }


        // Any touch or left click closes the about screen and returns to settings.
        if (isShowingAbout)
        {
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
            {
                aboutCanvas.SetActive(false);
                settingsCanvas.SetActive(true);
                isShowingAbout = false;
            }
        }

    }

    /// <summary>
    /// Records when the pause began and shows the panel; two-player mode also shows the
    /// continue/end buttons and enlarges both scores from 56 to 168 so they stand out on the pause
    /// panel.
    /// </summary>
    public void PauseGame(int side)
    {
        pausePanel.SetActive(true);
        pauseTimePoint = Time.time;
        gameIsPaused = true;  

        if (!isSingle)
        {
            continueEndButtonsCanvas.SetActive(true);
            scoreText[0].fontSize = 168;
            scoreText[1].fontSize = 168;
        }

        if (isSingle)
        {
            p0ContinueEndButtonsCanvas.SetActive(true);
        }
    }

    /// <summary>
    /// Serves as both the resume button and the next-round button, so the order of checks matters.
    /// A finished one-player round moves on, or opens the end confirm once the challenge is
    /// complete; a decided two-player round that is not paused goes to NextGame; only after that is
    /// a pause lifted. Lifting a pause adds its length to pauseTimeTotal and shrinks the scores
    /// back to 56.
    /// </summary>
    public void ContinueGame()
    {
        if (player[0].hasFinished && isSingle)
        {
            if (isChallenging && ChallengeScore == totalOfChallenge)
            {
                EndGame(0);
                return;
            }
            NextGameSingle();
            return;
        }
        if (hasWinner && !gameIsPaused)
        {
            NextGame();
            return;
        }
        if (gameIsPaused)
        {
            gameIsPaused = false;
            pausePanel.SetActive(false);       
            pauseTimeTotal += Time.time - pauseTimePoint;
            continueEndButtonsCanvas.SetActive(false);
            p0ContinueEndButtonsCanvas.SetActive(false);
            scoreText[0].fontSize = 56;
            scoreText[1].fontSize = 56;
            return;
        }
        Debug.Log("why me?");
    }

    /// <summary>
    /// Called when a side completes its floor. Play time is the time since that player's start
    /// minus all paused time: a start at 10 s and a finish at 100 s with 15 s paused gives 75 s,
    /// shown as 01:15.
    /// </summary>
    public void FinishGame(int side)
    {
        player[side].gameTime = Time.time - player[side].gameStartTime - pauseTimeTotal;
        player[side].timeRecorded = true;
        controllButtonsCanvas[side].SetActive(false);
        finishTimeText[side].text = TimeString(player[side].gameTime);
        
        // onePlayer game end
        if (isSingle)
        {
            // A one-player round counts as won only with at most one helped word; with more, the
            // addOil panel and the continue buttons are shown instead.
            if (player[0].wordHelped <= 1)
            {
                if (isChallenging)
                {
                    // A poem raises the challenge score only the first time it is cleared, so
                    // replaying a cleared poem does not count twice.
                    bool isNewlyCleared = true;
                    foreach (int no in clearedPoems)
                    {
                        if (no == player[0].currentPoemNo)
                        {
                            isNewlyCleared = false;
                            break;
                        }
                    }
                    if (isNewlyCleared)
                    {
                        clearedPoems.Add(player[0].currentPoemNo);
                        gameSL.SaveChallenge(clearedPoems); //SL challenge   
                        ChallengeScore += 1;
                        challengeScoreText.text = ChallengeScore.ToString() + "/" + totalOfChallenge.ToString();
                    }
                }
                
                win[0].SetActive(true);
                finalTimeText[0].text = TimeString(player[0].gameTime);
                poemTitleSingleCanvas.SetActive(true);
                p0SkipButton.SetActive(false);
                // When this clear completes the challenge, the continue and retry buttons are
                // hidden and the end button is moved to anchored position (0, 191).
                if (ChallengeScore == totalOfChallenge && isChallenging)
                {
                    p0ContinuButton.SetActive(false);
                    p0RetryButton.SetActive(false);
                    p0EndButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,191,0);
                }      
                p0ContinueEndButtonsCanvas.SetActive(true);
                audioManager.PlayOnePlayerWin();

                // One second later the challenge win screen replaces the normal win panel.
                if (ChallengeScore == totalOfChallenge && isChallenging)
                {
                    StartCoroutine(ChallengeWinCoRoutine(1f));
                }

            }
            else
            {
                addOil.SetActive(true);
                p0SkipButton.SetActive(false);
                p0ContinueEndButtonsCanvas.SetActive(true);
            }
            return;
        }

        // twoPlayer code begin
        if (player[0].timeRecorded && player[1].timeRecorded)
        {
            hasWinner = true;

            //handicap
            int wordHelpedDifference = player[0].wordHelped - player[1].wordHelped;
            if (wordHelpedDifference > 0)
            {
                player[0].gameTime += (penaltyConst * wordHelpedDifference);
                finishTimeText[0].text += "+" + (penaltyConst * wordHelpedDifference).ToString();
            }
            if (wordHelpedDifference < 0)
            {
                // The difference is negative here, so subtracting it adds time: 1 helped word
                // against 4 gives player 1 27 s more.
                player[1].gameTime -= (penaltyConst * wordHelpedDifference);
                finishTimeText[1].text += "+" + (-penaltyConst * wordHelpedDifference).ToString();
            }

            finalTimeText[0].text = TimeString(player[0].gameTime);
            finalTimeText[1].text = TimeString(player[1].gameTime);

            // The comparison uses the penalised times; the winner gets WinGameDifficulty, the
            // point and its poem info, and the loser gets LoseGameDifficulty and the finish panel.
            if (player[0].gameTime < player[1].gameTime) {
                player[0].WinGameDifficulty();
                player[1].LoseGameDifficulty();
                win[0].SetActive(true);
                floorPoemInfo[0].SetActive(true);
                floorPoemInfo[1].SetActive(false);
                finish[0].SetActive(false);
                finish[1].SetActive(true);
                score[0] += 1;
                scoreText[0].text = score[0].ToString();
                continueEndButtonsCanvas.SetActive(true);
            }
            if (player[0].gameTime > player[1].gameTime) {
                player[1].WinGameDifficulty();
                player[0].LoseGameDifficulty();
                win[1].SetActive(true);
                floorPoemInfo[1].SetActive(true);
                floorPoemInfo[0].SetActive(false);
                finish[0].SetActive(true);
                finish[1].SetActive(false);
                score[1] += 1;
                scoreText[1].text = score[1].ToString();
                continueEndButtonsCanvas.SetActive(true);
            }
            // A draw needs the two float times to be exactly equal; both sides are then shown as
            // winners and both score.
            if (player[0].gameTime == player[1].gameTime) {
                win[0].SetActive(true);
                finish[0].SetActive(false);
                player[0].DrawGame();
                score[0] += 1; // a draw also gets 1 point
                scoreText[0].text = score[0].ToString();
                win[1].SetActive(true);
                finish[1].SetActive(false);
                player[1].DrawGame();
                score[1] += 1;
                scoreText[1].text = score[1].ToString();
                continueEndButtonsCanvas.SetActive(true);
            }

            
            
            audioManager.Applaud();
            gameCount += 1;
        }
        else
        {
            // First side to finish: the two-player track switches from A to B over half a second.
            StartCoroutine(FadeoutPlayNext(background2pA, background2pB, 0.5f));
        }
        // While the other side is still playing, the finished side shows its finish panel in place
        // of its floor poem info.
        if (!hasWinner)
        {
            finish[side].SetActive(true);
            floorPoemInfo[side].SetActive(false);
        }
    }

    /// <summary>
    /// Waits the given seconds so the normal win panel shows for a moment, then swaps it for the
    /// challenge win canvas and plays applause.
    /// </summary>
    IEnumerator ChallengeWinCoRoutine(float second)
    {
        yield return new WaitForSeconds(second);
        win[0].SetActive(false);
        challengeWinCanvas.SetActive(true);
        audioManager.Applaud();
    }

    /// <summary>
    /// Opens an end confirmation on the given side instead of ending at once; ConfirmButton then
    /// reloads the scene, while UnConfirmButton or Escape backs out. In two-player mode it also
    /// raises the pause panel and the large scores, which UnConfirmButton removes again if the game
    /// was not already paused.
    /// </summary>
    public void EndGame(int side)
    {
        if (!isSingle)
        {
            isConfirmingEnding = true;
            continueEndButtonsCanvas.SetActive(false);
            confirmButtonsCanvas[side].SetActive(true);
            pausePanel.SetActive(true);
            scoreText[0].fontSize = 168;
            scoreText[1].fontSize = 168;
        }
        if (isSingle)
        {
            isConfirmingEnding = true;
            p0ContinueEndButtonsCanvas.SetActive(false);
            confirmButtonsCanvas[side].SetActive(true);
        }
        isEndingGame = true;
    }

    /// <summary>
    /// A shared yes button for two dialogs; isEndingGame is tested first, so ending takes priority
    /// over clearing records.
    /// </summary>
    public void ConfirmButton(int side)
    {
        if (isEndingGame)
        {
            isEndingGame = false;
            ReloadGame();
            return;
        }
        // Resets challenge progress in memory and in the save, updates the score label to 0 out of
        // the total, and closes the dialog.
        if (isClearingRecords)
        {
            clearedPoems.Clear();
            ChallengeScore = 0;
            challengeScoreText.text = ChallengeScore.ToString() + "/" + totalOfChallenge.ToString();
            gameSL.SaveChallenge(clearedPoems); //SL challenge   
            confirmButtonsCanvas[0].SetActive(false);
            topPausePanel.SetActive(false);
            isClearingRecords = false;
        }
    }

    /// <summary>
    /// Opens the clear-records confirm in side 0's dialog above the top pause panel; ConfirmButton
    /// or UnConfirmButton then handles the answer.
    /// </summary>
    public void ClearRecords()
    {
        isClearingRecords = true;        
        topPausePanel.SetActive(true);
        confirmButtonsCanvas[0].SetActive(true);
    }

    /// <summary>
    /// Backs out of whichever confirm dialog is open. For the end dialog it restores the
    /// continue/end buttons; if the game was not paused it also removes the pause panel, and in
    /// two-player mode returns the scores to 56. A paused game keeps its pause panel.
    /// </summary>
    public void UnConfirmButton(int side)
    {
        if (isEndingGame)
        {
            if (!isSingle)
            {
                if (gameIsPaused)
                {

                    confirmButtonsCanvas[0].SetActive(false);
                    confirmButtonsCanvas[1].SetActive(false);
                    continueEndButtonsCanvas.SetActive(true);
                    isConfirmingEnding = false;
                }
                else
                {
                    confirmButtonsCanvas[0].SetActive(false);
                    confirmButtonsCanvas[1].SetActive(false);
                    continueEndButtonsCanvas.SetActive(true);
                    scoreText[0].fontSize = 56;
                    scoreText[1].fontSize = 56;
                    pausePanel.SetActive(false);
                    isConfirmingEnding = false;
                }
            }

            if (isSingle)
            {
                if (gameIsPaused)
                {
                    confirmButtonsCanvas[0].SetActive(false);
                    p0ContinueEndButtonsCanvas.SetActive(true);
                    isConfirmingEnding = false;
                }
                else
                {
                    confirmButtonsCanvas[0].SetActive(false);
                    p0ContinueEndButtonsCanvas.SetActive(true);
                    pausePanel.SetActive(false);
                    isConfirmingEnding = false;
                }
            }
            isEndingGame = false;
            return;
        }
        if (isClearingRecords)
        {
            confirmButtonsCanvas[0].SetActive(false);
            topPausePanel.SetActive(false);
            isClearingRecords = false;
        }
    }

    /// <summary>
    /// Toggles the difficulty picker: opening it hides start buttons 1 and 2 and dims button 0 to
    /// half alpha, and a second call restores them.
    /// </summary>
    public void ChooseSingleDifficulty()
    {
        if (!isSelectingSingleDifficulty)
        {
            difficultyButtonsCanvas.SetActive(true);
            isSelectingSingleDifficulty = true;
            startButton[1].SetActive(false);
            startButton[2].SetActive(false);
            startButton[0].GetComponent<RawImage>().color = new Color(1,1,1,0.5f);
        }
        else
        {
            isSelectingSingleDifficulty = false;
            difficultyButtonsCanvas.SetActive(false);
            startButton[1].SetActive(true);
            startButton[2].SetActive(true);
            startButton[0].GetComponent<RawImage>().color = new Color(1,1,1,1);

        }
    }

    /// <summary>
    /// The switch reads the parameter, which hides the field of the same name. A value of -1 starts
    /// a challenge; 0, 1 and 2 set player 0's difficulty range to 0–0, 1–2 and 3–4.
    /// </summary>
    public void SetSingleDifficultyAndStartGame(int difficulty)
    {
        difficultyButtonsCanvas.SetActive(false);
        startButton[0].SetActive(false);
        startButton[0].GetComponent<RawImage>().color = new Color(1,1,1,1);
        switch(difficulty)
        {
            case -1:
                challengeScoreCanvas.SetActive(true);
                isChallenging = true;
                // Adds to totalOfChallenge each poem index that player 0 accepts for the current
                // challenge.
                for (int i = 0; i < poems.Count; i++)
                {
                    if (player[0].AvailableForChallenge(i)){
                        totalOfChallenge += 1;
                    }
                }
                // If saved progress already covers every challenge poem, for example 12 of 12, the
                // challenge restarts at 0 with empty used and cleared lists.
                if (ChallengeScore == totalOfChallenge)
                {
                    for (int i = usedPoems.Count - 1; i >= 0; i--)
                    {
                        usedPoems.RemoveAt(i);
                    }
                    for (int i = clearedPoems.Count - 1; i >= 0; i--)
                    {
                        clearedPoems.RemoveAt(i);
                    }
                    ChallengeScore = 0;
                }
                challengeScoreText.text = ChallengeScore.ToString() + "/" + totalOfChallenge.ToString(); 
                break;
            case 0:
                player[0].difficultyRange[0] = 0;
                player[0].difficultyRange[1] = 0;
                break;
            case 1:
                player[0].difficultyRange[0] = 1;
                player[0].difficultyRange[1] = 2;
                break;
            case 2: 
                player[0].difficultyRange[0] = 3;
                player[0].difficultyRange[1] = 4;
                break;
        }
        GameReady(1);
    }
    /// <summary>
    /// Mode 1 is one-player and mode 2 two-player; the menu track fades over 2 s into that mode's
    /// track while the title is hidden and the first round is dealt.
    /// </summary>
    public void GameReady(int mode)
    {
        gameReady = true;
        if (mode == 1)
        {
            StartCoroutine(FadeoutPlayNext(backgroundMenu, background1p, 2f));
        }
        if (mode == 2)
        {
            StartCoroutine(FadeoutPlayNext(backgroundMenu, background2pA, 2f));
        }
        StartCoroutine(HideGameTitleThenNextGame(mode));
    }

    /// <summary>
    /// Reloading the active scene discards all runtime state held here, including scores and poem
    /// lists, and Start runs again.
    /// </summary>
    public void ReloadGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    /// <summary>
    /// Replays player 0's current poem without dealing a new one; the poem title is shown again
    /// when the player's help level is above zero, which also makes the delayed start use
    /// StartGame(1).
    /// </summary>
    public void Retry()
    {
        ResetUI();
        floorManager.ClearFloor();       
        gameIsPaused = false; 
        gameIsActive = false;
        isConfirmingEnding = false;
        floorManager.spawnFinished = false;
        isRetry = true;

        StartCoroutine(InvokeInitiateSingleInSeconds(floorManager.InitiateSingleFloor, player[0].currentPoemNo,0.5f));        
        if (player[0].helpLevel>0){                        
            poemTitleSingleCanvas.SetActive(true);
        }
    }

    /// <summary>
    /// Asks player 0 for its next poem index, records it as used, writes the title text as
    /// "[dynasty]poet" above the title, and builds the floor 0.5 s later.
    /// </summary>
    public void NextGameSingle()
    {
        floorManager.ClearFloor();
        ResetUI();
        int i0 = player[0].SelectNextPoem(-1);
        usedPoems.Add(i0);
        poemTitleSingleText.text = "[" + poems[i0].dynasty.ToString() + "]" + poems[i0].poet + "\n" + poems[i0].title;
        gameIsPaused = false;    
        gameIsActive = false;
        isConfirmingEnding = false;
        floorManager.spawnFinished = false;
        StartCoroutine(InvokeInitiateSingleInSeconds(floorManager.InitiateSingleFloor, i0,0.5f));
    }

    /// <summary>
    /// Deals one poem per side through each player's SelectNextPoem, puts the same text in both the
    /// floor and finish poem labels, and builds both floors 0.5 s later; the flags are reset so the
    /// new round is undecided and not paused.
    /// </summary>
    public void NextGame()
    {
        int[] poemNos = new int[2];
        floorManager.ClearFloor();
        ResetUI();
        // B is playing only if a side finished in the previous round; in that case the music fades
        // back to A.
        if (background2pB.isPlaying)
        {
            StartCoroutine(FadeoutPlayNext(background2pB, background2pA, 2f));
        }
        for (int j = 0; j < 2; j++)
        {
            poemNos[j] = player[j].SelectNextPoem(j);
            usedPoems.Add(poemNos[j]);
            floorPoemInfoText[j].text = "[" + poems[poemNos[j]].dynasty.ToString() + "]" + poems[poemNos[j]].poet + "\n" + poems[poemNos[j]].title;
            finishPoemInfoText[j].text = floorPoemInfoText[j].text;
        }  
        floorManager.spawnFinished = false;
        StartCoroutine(InvokeInitiateInSeconds(floorManager.InitiateFloor, poemNos[0], poemNos[1], 0.5f));

        scoreObject[0].SetActive(true);
        scoreObject[1].SetActive(true);
        hasWinner = false;
        gameIsPaused = false;   
        gameIsActive = false;
        isConfirmingEnding = false;
    }

    /// <summary>
    /// Hides every round-end, pause, confirm and challenge panel and both sides' controls and
    /// geese, and shows the skip button again, so each new round or retry begins with no leftover
    /// overlay.
    /// </summary>
    void ResetUI()
    {
        SetControllButtonsAndGradeGeese(0,false);
        SetControllButtonsAndGradeGeese(1,false);
        win[0].SetActive(false);
        win[1].SetActive(false);
        finish[0].SetActive(false);
        finish[1].SetActive(false);
        startButton[0].SetActive(false);
        startButton[1].SetActive(false);
        startButton[2].SetActive(false);
        floorPoemInfo[0].SetActive(false);
        floorPoemInfo[1].SetActive(false);
        poemTitleSingleCanvas.SetActive(false);
        pausePanel.SetActive(false);
        scoreText[0].fontSize = 56;
        scoreText[1].fontSize = 56;

        continueEndButtonsCanvas.SetActive(false);
        p0ContinueEndButtonsCanvas.SetActive(false);
        p0SkipButton.SetActive(true);
        addOil.SetActive(false);
        confirmButtonsCanvas[0].SetActive(false);
        confirmButtonsCanvas[1].SetActive(false);
        pausePanel.SetActive(false);
        challengeCanvas.SetActive(false);
        challengeWinCanvas.SetActive(false);

    }

    /// <summary>
    /// Cross-fades in two halves of 20 steps, each wait/20 seconds long, so a full swap takes about
    /// twice the wait. With wait 2 and volume 0.8, the volume drops by 0.04 every 0.1 s. The faded
    /// source is paused and its volume reset to the starting value for the next time it plays; the
    /// new source starts at 0 and climbs to its own original volume.
    /// </summary>
    IEnumerator FadeoutPlayNext(AudioSource toFade, AudioSource toPlay, float wait)
    {
        float originalVolumeF = toFade.volume;
        float originalVolumeP = toPlay.volume;
        
        float volumeChangeF = originalVolumeF / 20;
        float volumeChangeP = originalVolumeP / 20;
        for (int i=0; i<20; i++)
        {
            toFade.volume -= volumeChangeF;
            yield return new WaitForSeconds(wait / 20);
        }
        toFade.Pause();
        toFade.volume = originalVolumeF;
        toPlay.volume = 0;
        toPlay.Play();
        for (int i=0; i<20; i++)
        {
            toPlay.volume += volumeChangeP;
            yield return new WaitForSeconds(wait / 20);
        }
    }

    /// <summary>
    /// Shows or hides a side's controls. On show, it lights as many geese as the current poem's
    /// bubianGrade within that side's block of six: grade 3 on side 1 lights indices 6, 7 and 8. On
    /// hide, it clears all six. Grades from 0 to 6 stay inside the block, and currentPoemNo must be
    /// a valid poem index in both cases.
    /// </summary>
    public void SetControllButtonsAndGradeGeese(int side, bool flag)
    {
        controllButtonsCanvas[side].SetActive(flag);
        int grade = poems[player[side].currentPoemNo].bubianGrade;
        if (flag)
        {
            if (side == 0)
            {
                for (int i = 0; i < grade; i++)
                {
                    gradeGeese[i].SetActive(true);
                }      
            }
            if (side == 1)
            {
                for (int i = 6; i < grade + 6; i++)
                {
                    gradeGeese[i].SetActive(true);
                }      
            }
        }
        if (!flag)
        {
            if (side == 0)
            {
                for (int i = 0; i < 6; i++)
                {
                    gradeGeese[i].SetActive(false);
                }   
            }
            if (side == 1)
            {
                for (int i = 6; i < 12; i++)
                {
                    gradeGeese[i].SetActive(false);
                }   
            }
        }
    }

    /// <summary>
    /// Gives cubes 0 to 4 a movement with a random x from each cube's own range, a fixed y of 3.5
    /// and a random z from -3 to 3, then places cube 5 at height 150 above cube 0's chosen x and z.
    /// </summary>
    public void SetTitleCubeMovement()
    {
        gameTitleCubes[0].GetComponent<CubeControllerGameTitle>().movement = new Vector3(Random.Range(-22f,-21f), 3.5f, Random.Range(-3f,3f));
        gameTitleCubes[1].GetComponent<CubeControllerGameTitle>().movement = new Vector3(Random.Range(-14.8f,-13.8f), 3.5f, Random.Range(-3f,3f));
        gameTitleCubes[2].GetComponent<CubeControllerGameTitle>().movement = new Vector3(Random.Range(-6.3f,-5f), 3.5f, Random.Range(-3f,3f));
        gameTitleCubes[3].GetComponent<CubeControllerGameTitle>().movement = new Vector3(Random.Range(6.5f,8.5f), 3.5f, Random.Range(-3f,3f));
        gameTitleCubes[4].GetComponent<CubeControllerGameTitle>().movement = new Vector3(Random.Range(15.5f,19f), 3.5f, Random.Range(-3f,3f));
        gameTitleCubes[5].transform.position = new Vector3(gameTitleCubes[0].GetComponent<CubeControllerGameTitle>().movement.x,150,gameTitleCubes[0].GetComponent<CubeControllerGameTitle>().movement.z);

    }

    /// <summary>
    /// Delegate types matching the two-sided and one-sided floor builders, so the delay coroutines
    /// can call either one later.
    /// </summary>
    delegate void FloorInitiatorHandler(int i, int j);
    delegate void FloorInitiatorSingleHandler(int i);
    /// <summary>
    /// After the delay, builds both floors and then starts both players with StartGame(0).
    /// </summary>
    IEnumerator InvokeInitiateInSeconds(FloorInitiatorHandler handler, int i, int j, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        handler(i,j);
        player[0].StartGame(0);
        player[1].StartGame(0);
    }

    IEnumerator InvokeInitiateSingleInSeconds(FloorInitiatorSingleHandler handler, int i, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        handler(i);
        // A normal round starts with StartGame(0); a retry clears the flag first and uses
        // StartGame(1) when the player's help level is above zero.
        if (!isRetry)
        {
            player[0].StartGame(0);
        }
        else
        {
            isRetry = false;
            if (player[0].helpLevel > 0)
            { 
                player[0].StartGame(1);
            }
            else
            {
                player[0].StartGame(0);
            }
        }

    }

    /// <summary>
    /// Resets the overlay and launches each title cube with a 0.03 s stagger, then waits 0.3 s more
    /// and hides the title. It sets isSingle before dealing the first round, and one-player mode
    /// also hides cutoff.
    /// </summary>
    IEnumerator HideGameTitleThenNextGame(int mode)
    {
        ResetUI();
        for (int i = 0; i < gameTitleCubes.Length; i++)
        {
            gameTitleCubes[i].GetComponent<CubeControllerGameTitle>().Jump(300,800);
            yield return new WaitForSeconds(0.03f);
        }
        yield return new WaitForSeconds(0.3f);
        gameTitle.SetActive(false);
        if (mode == 2)
        {
            isSingle = false;
            NextGame();
        }
        if (mode == 1)
        {
            isSingle = true;
            cutoff.SetActive(false);
            NextGameSingle();
        }      
    }

    /// <summary>
    /// Formats as mm:ss. The time is rounded to whole seconds first, so 59.6 s gives "01:00". Minutes
    /// under 10 are zero-padded.
    /// </summary>
    string TimeString(float time) {
        int minutes = Mathf.RoundToInt(time) / 60;
        int seconds = Mathf.RoundToInt(time) % 60;
        string minuteString, secondString;
        // Minutes above 99 are printed in full, so 6000 s gives "100:00".
        if (minutes > 9)
        {
            minuteString = minutes.ToString();
        }
        else
        {
            minuteString = "0" + minutes.ToString();
        }
        if (seconds > 9)
        {
            secondString = seconds.ToString();
        }
        else
        {
            secondString = "0" + seconds.ToString();
        }
        return minuteString + ":" + secondString;
    }

    /// <summary>
    /// Truncates the slider value to a poem index; the label with title, yan and style is written
    /// only in testing mode.
    /// </summary>
    public void OnSliderChange ()
    {
        poemNo = (int)poemSlider.value;
        if (isTesting)
        {
            sliderText.GetComponent<Text>().text = poemNo.ToString() + " " + poems[poemNo].title + " " + poems[poemNo].yan.ToString() + " " + poems[poemNo].style.ToString();
        }
    }

    public void About()
    {
        settingsCanvas.SetActive(false);
        aboutCanvas.SetActive(true);
        // isShowingAbout is set 0.1 s later so that Update does not also read the press that
        // opened this screen as the dismiss tap.
        StartCoroutine(SetShowingAboutInSeconds(0.1f));
    }
    IEnumerator SetShowingAboutInSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        isShowingAbout = true;
    }

    /// <summary>
    /// Mode 0 opens settings and shows the clear-records button only during a challenge; mode 1
    /// closes settings and saves them.
    /// </summary>
    public void Settings(int mode)
    {
        if (mode == 0)
        {
            if (isChallenging)
            {
                clearRecordButton.SetActive(true);
            }
            else 
            {
                clearRecordButton.SetActive(false);                
            }
            settingsCanvas.SetActive(true);
        }
        if (mode == 1)
        {
            settingsCanvas.SetActive(false);
            gameSL.SaveSettings(); // sound
        }
    }

    public void DiffcultyOther () 
    {
        challengeCanvas.SetActive(true);
    }

    public void TwoPlayerGradeChange(int newGrade)
    {
        twoPlayerGrade = newGrade;
    }

    /// <summary>
    /// A grade of 0 is ignored. Grade n selects ChallengeMode value n - 1 (3 gives g3), clears the
    /// other two mode fields and sets the challenge name label before the challenge starts.
    /// </summary>
    public void NewGradeGame( int newGrade)
    {
        if (newGrade != 0)
        {
            onePlayerGrade = newGrade;
            shiMode = 0;
            dynastyMode = 0;
            challengeCanvas.SetActive(false);
            challengeNameText.text = "小学" + newGrade.ToString() + "年级";
            challengeMode = (ChallengeMode)(newGrade - 1);
            // When a save exists, it replaces clearedPoems, each entry is added to usedPoems, and
            // its count becomes the score; otherwise the current list and score are kept.
            List<int> savedPoems = gameSL.LoadChallenge();
            if (savedPoems != null)
            {
                clearedPoems = savedPoems; 
                foreach (int i in clearedPoems)
                {
                    usedPoems.Add(i);
                }
                ChallengeScore = clearedPoems.Count; 
            }
            SetSingleDifficultyAndStartGame(-1);
        }
    }    

    /// <summary>
    /// Follows NewGradeGame's flow for options 1 to 4, each with its own name label and
    /// ChallengeMode; 0 is ignored, and any other value keeps the previous name and mode.
    /// </summary>
    public void NewShiGame( int shiOption)
    {
        if (shiOption != 0)
        {
            shiMode = shiOption;
            onePlayerGrade = 0;
            dynastyMode = 0;
            challengeCanvas.SetActive(false);
            switch (shiOption)
            {
                case 1:
                    challengeNameText.text = "诗仙";
                    challengeMode = ChallengeMode.xian;
                    break;
                case 2:
                    challengeNameText.text = "诗圣";
                    challengeMode = ChallengeMode.sheng;
                    break;
                case 3:
                    challengeNameText.text = "诗经";
                    challengeMode = ChallengeMode.jing;
                    break;
                case 4:
                    challengeNameText.text = "诗魔";
                    challengeMode = ChallengeMode.mo;
                    break;
            }
            List<int> savedPoems = gameSL.LoadChallenge();
            if (savedPoems != null)
            {
                clearedPoems = savedPoems; 
                foreach (int i in clearedPoems)
                {
                    usedPoems.Add(i);
                }
                ChallengeScore = clearedPoems.Count; 
            }
            SetSingleDifficultyAndStartGame(-1);
        }
    }

    /// <summary>
    /// Follows the same flow for options 1 to 3, each with its own name label and ChallengeMode; 0
    /// is ignored.
    /// </summary>
    public void NewDynastyGame( int dynastyOption)
    {
        if (dynastyOption != 0)
        {
            dynastyMode = dynastyOption;
            onePlayerGrade = 0;
            shiMode = 0;
            challengeCanvas.SetActive(false);
            switch (dynastyOption)
            {
                case 1:
                    challengeNameText.text = "唐诗三百首";
                    challengeMode = ChallengeMode.tang;
                    break;
                case 2:
                    challengeNameText.text = "两汉魏晋南北朝";
                    challengeMode = ChallengeMode.han;
                    break;
                case 3:
                    challengeNameText.text = "宋诗";
                    challengeMode = ChallengeMode.song;
                    break;
            }
            List<int> savedPoems = gameSL.LoadChallenge();
            if (savedPoems != null)
            {
                clearedPoems = savedPoems; 
                foreach (int i in clearedPoems)
                {
                    usedPoems.Add(i);
                }
                ChallengeScore = clearedPoems.Count; 
            }
            SetSingleDifficultyAndStartGame(-1);
        }
    }

    public const float penaltyConst = 9f; // seconds // handicap
    public const int middleOffset = 100;

}
