/*
 * Holds one player's round state and picks poems for that player. The state covers a difficulty
 * window moved by wins and losses, the current poem index, progress through staged help, and a
 * per-poem score record. SelectNextPoem first scans for an index that fits its branch's filter and
 * is not in gameManager.usedPoems, then draws random indices until one passes. If none fits, it
 * removes the matching entries from that shared list and calls itself again. StartGame resets
 * per-round state, Help advances one help step per call, and UpdateScore folds the finished round
 * into scores.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController
{
	public int playerID;
	public int side;
	public bool gameReady;

	public int difficulty;
	/// <summary>
	/// Difficulty window as [lower, upper] poem level. It starts at {0, 0}, and WinGameDifficulty
	/// and LoseGameDifficulty keep both bounds within -2 to 5.
	/// </summary>
	public int[] difficultyRange = new int[2];
	/// <summary>
	/// Copy of difficultyRange used for filtering, with the lower bound capped at 3 and the upper
	/// bound raised to at least 0. SelectNextPoem refreshes it on each call.
	/// </summary>
	public int[] difficultyTestRange = new int[2];
	/// <summary>
	/// An index into poems. Side 1 reads player 0's value to match its yan.
	/// </summary>
	public int currentPoemNo;
	public int numberOfSentences;
	/// <summary>
	/// Raised only when help stage 0 runs. StartGame resets it, and a new Score stores it.
	/// </summary>
	public int wordHelped;

	/// <summary>
	/// Streak flags set by the last call to WinGameDifficulty, LoseGameDifficulty or DrawGame, so a
	/// second win or loss in a row also moves the other bound.
	/// </summary>
	bool lastGameWon,lastGameLost;
	public float gameStartTime;
	public float gameTime;
	public float currentTimeUsed;
	public int currentFinishingRate;

	public List<Score> scores;
	/// <summary>
	/// This player's own record of chosen indices; the filters check gameManager.usedPoems instead.
	/// </summary>
	public List<int> usedPoems;

	public PoemController poemController;
	public FloorManager2 floorManager;
	/// <summary>
	/// Same list object as poemController.poems, so changes made there are seen here.
	/// </summary>
	public List<Poem> poems;

	public GameManager2 gameManager;

	/// <summary>
	/// Help stage: 0 shows the title, 1 reveals words, 2 reveals whole sentences. Any other value
	/// makes Help do nothing.
	/// </summary>
	public int helpLevel;
	/// <summary>
	/// Next sentence to reveal in stages 1 and 2.
	/// </summary>
	int currentHelpSentence;
	public bool helpFlag;
	public bool hasFinished;
	public bool timeRecorded;

	/// <summary>
	/// The three lookups by object name need those objects in the loaded scene. GameObject.Find
	/// returns null otherwise, and calling GetComponent on that throws.
	/// </summary>
	public PlayerController(int side)
    {
		currentHelpSentence = 0;
		helpLevel = 0;
		difficulty = 0;
		this.side = side;
		floorManager = GameObject.Find("Floor Manager").GetComponent<FloorManager2>();
		scores = new List<Score>();
		usedPoems = new List<int>();
		poemController = GameObject.Find("Poems").GetComponent<PoemController>();
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager2>();
		poems = poemController.poems;
		wordHelped = 0;
    }

	/// <summary>
	/// The side argument, not the side field, picks the branch: 0 and 1 are the two players of a
	/// two-player game, and any other value is single play. Clamping example: difficultyRange {5,
	/// 5} gives a test range of {3, 5}, and {-2, -1} gives {-2, 0}.
	/// </summary>
	public int SelectNextPoem(int side){
		if(difficultyRange[0] > 3)
        {
			difficultyTestRange[0] = 3;
        }
		else
        {
			difficultyTestRange[0] = difficultyRange[0];
		}
		if (difficultyRange[1] < 0)
		{
			difficultyTestRange[1] = 0;
		}
		else
        {
			difficultyTestRange[1] = difficultyRange[1];
		}
		// Fixes an inverted window only after the test range has been taken from it, so the fix
		// takes effect from the next call.
		if(difficultyRange[1] < difficultyRange[0])
        {
			difficultyRange[1] = difficultyRange[0];
        }
		if(side == 0)
        {
            // Grade 0 filters by the level window; a nonzero grade filters by bubianGrade from 1
            // up to that grade instead.
            if (gameManager.twoPlayerGrade == 0)
            {
                // The scan accepts exactly the indices the random draw below accepts, so finding
                // one here means the draw loop ends.
                bool isAvailable = false;
                for (int i = 0; i < poems.Count; i++)
                {
                    if (poems[i].level <= difficultyTestRange[1] && poems[i].level >= difficultyTestRange[0])
                    {
						if((poems[i].style == StyleEnum.绝句 || poems[i].juejuEquivalent) && (gameManager.gameCount >= 2 || poems[i].yan == YanEnum.五))
                        {
							bool isUnusedPoem = true;
							for (int j = 0; j < gameManager.usedPoems.Count; j++)
							{
								if (i == gameManager.usedPoems[j])
								{
									isUnusedPoem = false;
								}
							}
							if (isUnusedPoem)
							{
								isAvailable = true;
								break;
							}
						}
                    }
                }
                if (isAvailable)
                {
                    int index;
                    bool isUnusedPoem;
                    do
                    {
                        // Random.Range with int bounds excludes the maximum, so any index of poems
                        // can be drawn.
                        index = Random.Range(0, poems.Count);
                        isUnusedPoem = true;
                        for (int j = 0; j < gameManager.usedPoems.Count; j++)
                        {
                            if (index == gameManager.usedPoems[j])
                            {
                                isUnusedPoem = false;
                            }
                        }
                        // While fewer than two games have been played, only five-character (五言)
                        // poems are accepted, as in the availability scan.
                        if(gameManager.gameCount < 2 && poems[index].yan != YanEnum.五)
                        {
                            isUnusedPoem = false;
                        }
                    } while (!(isUnusedPoem && poems[index].level >= difficultyTestRange[0] && poems[index].level <= difficultyTestRange[1] && (poems[index].style == StyleEnum.绝句 || poems[index].juejuEquivalent)));

					currentPoemNo = index;
					usedPoems.Add(index);
					return index;
				}
                else
                {
                    // Walks backwards so RemoveAt does not shift entries not yet checked. Only
                    // used entries inside the level window are freed before the retry.
                    for (int i = gameManager.usedPoems.Count - 1; i >= 0; i--)
                    {
                        if (poems[gameManager.usedPoems[i]].level <= difficultyTestRange[1] && poems[gameManager.usedPoems[i]].level >= difficultyTestRange[0])
                        {
                            gameManager.usedPoems.RemoveAt(i);
                        }
                    }
					return SelectNextPoem(side);
                }
            }
            else
            {
                bool isAvailable = false;
                for (int i = 0; i < poems.Count; i++)
                {
                    if (poems[i].bubianGrade <= gameManager.twoPlayerGrade && poems[i].bubianGrade != 0)
                    {
                        if ((poems[i].style == StyleEnum.绝句 || poems[i].juejuEquivalent) && (gameManager.gameCount >= 2 || poems[i].yan == YanEnum.五))
                        {
                            bool isUnusedPoem = true;
                            for (int j = 0; j < gameManager.usedPoems.Count; j++)
                            {
                                if (i == gameManager.usedPoems[j])
                                {
                                    isUnusedPoem = false;
                                }
                            }
                            if (isUnusedPoem)
                            {
                                isAvailable = true;
                                break;
                            }
                        }
                    }
                }
                if (isAvailable)
                {
                    int index;
                    bool isUnusedPoem;
                    do
                    {
                        index = Random.Range(0, poems.Count);
                        isUnusedPoem = true;
                        for (int j = 0; j < gameManager.usedPoems.Count; j++)
                        {
                            if (index == gameManager.usedPoems[j])
                            {
                                isUnusedPoem = false;
                            }
                        }
                        if (gameManager.gameCount < 2 && poems[index].yan != YanEnum.五)
                        {
                            isUnusedPoem = false;
                        }
                    } while (!(isUnusedPoem && poems[index].bubianGrade != 0 && poems[index].bubianGrade <= gameManager.twoPlayerGrade && (poems[index].style == StyleEnum.绝句 || poems[index].juejuEquivalent)));

                    currentPoemNo = index;
                    usedPoems.Add(index);
                    return index;
                }
                else
                {
                    Debug.Log("Not enough level " + difficulty.ToString() + " poems, i'll reuse poems.");
                    for (int i = gameManager.usedPoems.Count - 1; i >= 0; i--)
                    {
                        if (poems[gameManager.usedPoems[i]].bubianGrade != 0 && poems[gameManager.usedPoems[i]].bubianGrade <= gameManager.twoPlayerGrade)
                        {
                            gameManager.usedPoems.RemoveAt(i);
                        }
                    }
                    return SelectNextPoem(side);
                }
            }
        }
		else if(side == 1)
        {
			if(gameManager.twoPlayerGrade == 0)
            {
				bool isAvailable = false;
				for(int i = 0; i < poems.Count; i++)
				{
					// Side 1 keeps only poems whose yan equals that of player 0's current poem, so
					// player 0 should select first in each round.
					if(poems[i].level <= difficultyTestRange[1] && poems[i].level >= difficultyTestRange[0] && poems[i].yan == poems[gameManager.player[0].currentPoemNo].yan)
					{
						// Unlike side 0, no gameCount rule applies here; the yan match already
						// follows player 0's poem.
						if (poems[i].style == StyleEnum.绝句 || poems[i].juejuEquivalent)
						{
							bool isUnusedPoem = true;
							for (int j = 0; j < gameManager.usedPoems.Count; j++)
							{
								if (i == gameManager.usedPoems[j])
								{
									isUnusedPoem = false;
								}
							}
							if (isUnusedPoem)
							{
								isAvailable = true;
								break;
							}
						}
					}
				}
				if(isAvailable)
				{
					int index;
					bool isUnusedPoem;
					do
					{
						index = Random.Range(0, poems.Count);
						isUnusedPoem = true;
						for (int j = 0; j < gameManager.usedPoems.Count; j++)
						{
							if (index == gameManager.usedPoems[j])
							{
								isUnusedPoem = false;
							}
						}
					} while (!(isUnusedPoem && poems[index].level >= difficultyTestRange[0] && poems[index].level <= difficultyTestRange[1] && poems[index].yan == poems[gameManager.player[0].currentPoemNo].yan && (poems[index].style == StyleEnum.绝句 || poems[index].juejuEquivalent)));

					currentPoemNo = index;
					usedPoems.Add(index);
					return index;
				}
				else
				{
					Debug.Log("Not enough level " + difficulty.ToString() + " " + poems[gameManager.player[0].currentPoemNo].yan.ToString() + " Juejus, i'll reuse poems.");
					// Frees only used entries with the same level window and yan, so the retry has
					// candidates of the kind it needs.
					for (int i = gameManager.usedPoems.Count - 1; i >= 0; i--)
					{
						if (poems[gameManager.usedPoems[i]].level <= difficultyTestRange[1] && poems[gameManager.usedPoems[i]].level >= difficultyTestRange[0] && poems[gameManager.usedPoems[i]].yan == poems[gameManager.player[0].currentPoemNo].yan)
						{
							gameManager.usedPoems.RemoveAt(i);
						}
					}
					return SelectNextPoem(side);
				}
			}
            else
            {
				bool isAvailable = false;
				for (int i = 0; i < poems.Count; i++)
				{
					if (poems[i].bubianGrade != 0 && poems[i].bubianGrade <= gameManager.twoPlayerGrade && poems[i].yan == poems[gameManager.player[0].currentPoemNo].yan)
					{
						if (poems[i].style == StyleEnum.绝句 || poems[i].juejuEquivalent)
						{
							bool isUnusedPoem = true;
							for (int j = 0; j < gameManager.usedPoems.Count; j++)
							{
								if (i == gameManager.usedPoems[j])
								{
									isUnusedPoem = false;
								}
							}
							if (isUnusedPoem)
							{
								isAvailable = true;
								break;
							}
						}
					}
				}
				if (isAvailable)
				{
					int index;
					bool isUnusedPoem;
					do
					{
						index = Random.Range(0, poems.Count);
						isUnusedPoem = true;
						for (int j = 0; j < gameManager.usedPoems.Count; j++)
						{
							if (index == gameManager.usedPoems[j])
							{
								isUnusedPoem = false;
							}
						}
					} while (!(isUnusedPoem && poems[index].bubianGrade != 0 && poems[index].bubianGrade <= gameManager.twoPlayerGrade && poems[index].yan == poems[gameManager.player[0].currentPoemNo].yan &&  ( poems[index].style == StyleEnum.绝句 || poems[index].juejuEquivalent)));

					currentPoemNo = index;
					usedPoems.Add(index);
					return index;
				}
				else
				{
					Debug.Log("Not enough level " + difficulty.ToString() + " " + poems[gameManager.player[0].currentPoemNo].yan.ToString() + " Juejus, i'll reuse poems.");
					for (int i = gameManager.usedPoems.Count - 1; i >= 0; i--)
					{
						if (poems[gameManager.usedPoems[i]].bubianGrade != 0 && poems[gameManager.usedPoems[i]].bubianGrade <= gameManager.twoPlayerGrade && poems[gameManager.usedPoems[i]].yan == poems[gameManager.player[0].currentPoemNo].yan)
						{
							gameManager.usedPoems.RemoveAt(i);
						}
					}
					return SelectNextPoem(side);
				}
			}

		}
		else
        {
			// In testing, gameManager.poemNo is returned directly, with no filter, and is not
			// added to usedPoems.
			if (gameManager.isTesting)
			{
				Debug.Log("Selected: " + poems[gameManager.poemNo].title);
				currentPoemNo = gameManager.poemNo;
				return gameManager.poemNo;
			}
			if (gameManager.isChallenging)
			{
				bool isAvailable = false;
				for (int i = 0; i < poems.Count; i++)
				{
					// The challenge filter comes entirely from AvailableForChallenge, with no
					// level window.
					if (AvailableForChallenge(i))
					{
						bool isUnusedPoem = true;
						for (int j = 0; j < gameManager.usedPoems.Count; j++)
						{
							if (i == gameManager.usedPoems[j])
							{
								isUnusedPoem = false;
							}
						}
						if (isUnusedPoem)
						{
							isAvailable = true;
							break;
						}
					}
				}
				if (isAvailable)
				{
					int index;
					bool isUnusedPoem;
					do
					{
						index = Random.Range(0, poems.Count);
						isUnusedPoem = true;
						for (int j = 0; j < gameManager.usedPoems.Count; j++)
						{
							if (index == gameManager.usedPoems[j])
							{
								isUnusedPoem = false;
							}
						}
					} while (!(AvailableForChallenge(index) && isUnusedPoem));

					currentPoemNo = index;
					usedPoems.Add(index);
					Debug.Log("Selected number-" + index + ": " + poems[index].title + ", level:" + poems[index].level);
					return index;
				}
				else
				{
					Debug.Log("Not enough poems, i'll reuse unfinished poems.");
					// Only poems not yet cleared are made available again, so a cleared poem is
					// not repeated within the challenge while an uncleared one is left.
					int usedCount = gameManager.usedPoems.Count;
					for (int i = gameManager.usedPoems.Count - 1; i >= 0; i--)
					{
						bool isClearedPoem = false;
						for (int j = 0; j < gameManager.clearedPoems.Count; j++)
						{
							if (gameManager.usedPoems[i] == gameManager.clearedPoems[j])
							{
								isClearedPoem = true;
							}
						}
						if (!isClearedPoem)
                        {
							gameManager.usedPoems.RemoveAt(i);
						}
					}
					// Every poem left is cleared: all of them are made available again.
					if (gameManager.usedPoems.Count == usedCount)
					{
						gameManager.usedPoems.Clear();
					}
					return SelectNextPoem(side);
				}
			}
			else
			{
				// Plain single play: only the level window and gameManager.usedPoems decide, with
				// no style or yan filter.
				bool isAvailable = false;
				for (int i = 0; i < poems.Count; i++)
				{
					if (poems[i].level <= difficultyTestRange[1] && poems[i].level >= difficultyTestRange[0])
					{
						bool isUnusedPoem = true;
						for (int j = 0; j < gameManager.usedPoems.Count; j++)
						{
							if (i == gameManager.usedPoems[j])
							{
								isUnusedPoem = false;
							}
						}
						if (isUnusedPoem)
						{
							isAvailable = true;
							break;
						}
					}
				}
				if (isAvailable)
				{
					int index;
					bool isUnusedPoem;
					do
					{
						index = Random.Range(0, poems.Count);
						isUnusedPoem = true;
						for (int j = 0; j < gameManager.usedPoems.Count; j++)
						{
							if (index == gameManager.usedPoems[j])
							{
								isUnusedPoem = false;
							}
						}
					} while (!(poems[index].level >= difficultyTestRange[0] && poems[index].level <= difficultyTestRange[1] && isUnusedPoem));

					currentPoemNo = index;
					usedPoems.Add(index);
					Debug.Log("Selected number-" + index + ": " + poems[index].title + ", level:" + poems[index].level);
					return index;
				}
				else
				{
					Debug.Log("Not enough level " + difficulty.ToString() + " poems, i'll reuse poems.");
					for (int i = gameManager.usedPoems.Count - 1; i >= 0; i--)
					{
						if (poems[gameManager.usedPoems[i]].level <= difficultyTestRange[1] && poems[gameManager.usedPoems[i]].level >= difficultyTestRange[0])
						{
							gameManager.usedPoems.RemoveAt(i);
						}
					}
					return SelectNextPoem(side);
				}
			}
		}
	}

	/// <summary>
	/// Modes are checked in priority order: a nonzero onePlayerGrade first, then a nonzero shiMode,
	/// then dynastyMode. Each mode keeps one kind of poem: bubianGrade from 1 to the grade, a fixed
	/// poet string, the threeHundred flag, a set of dynasties, or, for dynastyMode 4, only indices
	/// 0 and 1. Unknown mode numbers log an error and reject the poem.
	/// </summary>
	public bool AvailableForChallenge(int i)
    {
		if (gameManager.onePlayerGrade != 0)
		{
			if (poems[i].bubianGrade <= gameManager.onePlayerGrade && poems[i].bubianGrade > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			if (gameManager.shiMode != 0)
			{
				if (gameManager.shiMode == 1)
				{
					if (poems[i].poet == "李白")
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				if (gameManager.shiMode == 2)
				{
					if (poems[i].poet == "杜甫")
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				if (gameManager.shiMode == 3)
				{
					if (poems[i].poet == "诗经")
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				if (gameManager.shiMode == 4)
				{
					if (poems[i].poet == "白居易")
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				Debug.Log("error challenge mode");
				return false;
			}
			else
			{
				if (gameManager.dynastyMode == 1)
				{
					if (poems[i].threeHundred)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				if (gameManager.dynastyMode == 2)
				{
					if (poems[i].dynasty == DynastyEnum.汉 || poems[i].dynasty == DynastyEnum.三国 || poems[i].dynasty == DynastyEnum.南北朝)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				if (gameManager.dynastyMode == 3)
				{
					if (poems[i].dynasty == DynastyEnum.宋)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				if (gameManager.dynastyMode == 4)
				{
					if(i == 0 || i == 1)
                    {
						return true;
                    }
                    else
                    {
						return false;
                    }
				}
				Debug.Log("error challenge mode");
				return false;
			}
		}
	}


	/// <summary>
	/// Does nothing until the floor has finished spawning. Each call advances help by one step:
	/// stage 0 shows the title once, stage 1 reveals words through ShowWord, and stage 2 reveals
	/// whole sentences until numberOfSentences are shown. After that, further calls do nothing.
	/// </summary>
	public void Help()
	{
		if(!floorManager.spawnFinished)
        {
			return;
        }
        switch (helpLevel)
        {
			default:
				return;
			case 0:
				if (gameManager.isSingle)
				{
					gameManager.poemTitleSingleCanvas.SetActive(true);
					helpLevel++;
					wordHelped++;
					return;
				}
				else
				{
                    gameManager.floorPoemInfo[side].SetActive(true);
                    helpLevel++;
                    wordHelped++;
                    return;
                }
			case 1:
				// Stage 1 has passed every sentence, so move to stage 2 and start again from
				// sentence 0.
				if (currentHelpSentence == numberOfSentences)
				{
					helpLevel++;
					currentHelpSentence = 0;
					// The post-increment shows sentence 0 and leaves 1 as the next one.
					floorManager.ShowSentence(side, currentHelpSentence++);
					return;
				}
				else
                {
					// ShowWord returns the sentence it revealed a word in, -1 when nothing is left
					// to reveal, or -2 on error. For example, a return of 2 makes the next call
					// start from sentence 3.
					int shownSentence = floorManager.ShowWord(side, currentHelpSentence);
					if (shownSentence == -1)
						{
							Debug.Log(string.Format("The poem has {0} sentences. Jumping to sentence show.", numberOfSentences));
							helpLevel++;
							currentHelpSentence = 0;
							floorManager.ShowSentence(side, currentHelpSentence++);
							return;
						}
						else if (shownSentence == -2)
						{
							Debug.Log("error in show word.");
							return;
						}
						else
						{
							currentHelpSentence = shownSentence + 1;
							return;
						}
				}			
			case 2:
				if (currentHelpSentence < numberOfSentences)
				{
					floorManager.ShowSentence(side, currentHelpSentence++);
					return;
				}
				else
				{
					break;
				}
        }
	}

	/// <summary>
	/// Resets per-round state, and helpLvl lets a round begin past the first help stage. Also
	/// zeroes this side's slowMoveCount and the shared pauseTimeTotal in gameManager.
	/// </summary>
	public void StartGame(int helpLvl)
    {
		gameStartTime = Time.time;
		currentHelpSentence = 0;
		helpLevel = helpLvl;
		wordHelped = 0;
		hasFinished = false;

		gameManager.slowMoveCount[side] = 0;
		gameManager.pauseTimeTotal = 0;

		timeRecorded = false;
	}


	/// <summary>
	/// Each win raises the upper bound by one, up to 5, and a second win in a row also raises the
	/// lower bound, never past the upper. From {0, 2}, one win gives {0, 3} and a second gives {1,
	/// 4}.
	/// </summary>
	public void WinGameDifficulty()
	{

		if (difficultyRange[1] < 5)
		{
			difficultyRange[1]++;
		}
		if (lastGameWon)
        {
			if (difficultyRange[0] < difficultyRange[1])
            {
				difficultyRange[0]++;
            }
        }
		lastGameWon = true;
		lastGameLost = false;
	}

	/// <summary>
	/// Each loss lowers the lower bound by one, down to -2, and a second loss in a row also lowers
	/// the upper bound, never below the lower. From {1, 4}, one loss gives {0, 4} and a second
	/// gives {-1, 3}.
	/// </summary>
	public void LoseGameDifficulty()
	{
		if (difficultyRange[0] > -2)
		{
			difficultyRange[0]--;
		}
		if (lastGameLost)
        {
			if (difficultyRange[1] > difficultyRange[0])
            {
				difficultyRange[1]--;
            }
        }
		lastGameLost = true;
		lastGameWon = false;
	}

	/// <summary>
	/// Ends any winning or losing streak without moving the window.
	/// </summary>
	public void DrawGame()
    {
		lastGameWon = false;
		lastGameLost = false;


	}

	/// <summary>
	/// Matches by currentPoemNo, so it must run after currentTimeUsed and currentFinishingRate are
	/// set and before the next poem is selected. For a known poem it counts the play. When the
	/// finishing rate is at least the best, it keeps that rate and takes the time only if faster,
	/// stamping bestScoreTime then. A lower rate leaves the time uncompared.
	/// </summary>
	public void UpdateScore()
    {
		bool isNewEncounter = true;
		foreach(var e in scores)
        {
			if(e.poemNo == currentPoemNo)
            {
				e.timesPlayed++;
				if (currentFinishingRate >= e.bestFinishingRate)
				{
					e.bestFinishingRate = currentFinishingRate;
					if (currentTimeUsed < e.bestTimeUsed)
					{
						e.bestTimeUsed = currentTimeUsed;
						e.bestScoreTime = System.DateTime.Now;
					}
				}
				isNewEncounter = false;
				break;
			}
        }

		if (isNewEncounter)
		{
			scores.Add(new Score(currentPoemNo, currentTimeUsed, currentFinishingRate, wordHelped, System.DateTime.Now));
		}

	}

	void Start()
	{

	}

	void Update()
	{

	}
}

/// <summary>
/// One entry per poem index in a player's scores. The constructor leaves bestScoreTime at its
/// default until a later play improves the time, and helpUsed keeps the value from the first play.
/// </summary>
public class Score
{
	public int poemNo;
	public int timesPlayed;
	public float bestTimeUsed;
	public int bestFinishingRate;
	public int helpUsed;
	public System.DateTime firstEncounter;
	public System.DateTime bestScoreTime;

	public Score(int poemNo, float timeUsed, int finishingRate, int helpUsed, System.DateTime firstEncounter)
	{
		this.poemNo = poemNo;
		bestTimeUsed = timeUsed;
		this.timesPlayed = 1;
		bestFinishingRate = finishingRate;
		this.helpUsed = helpUsed;
		this.firstEncounter = firstEncounter;
	}

}
