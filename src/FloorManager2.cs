using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Lays a poem on the floor: one guidance tape per character, one row per sentence, and the
/// character cubes scattered beside them. Side 1 lies GameManager2.middleOffset further along x.
/// </summary>
public class FloorManager2 : MonoBehaviour
{
    public TapeSpawner tapeSpawner;
    public CubeSpawner cubeSpawner;
    public bool spawnFinished;

    GameManager2 gameManager;
    AudioManager audioManager;
    List<TapeController> tapes = new List<TapeController>();
    List<GameObject> cubes = new List<GameObject>();
    List<GameObject>[] looseCubes = { new List<GameObject>(), new List<GameObject>() };

    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager2>();
        audioManager = GameObject.Find("Audio Manager").GetComponent<AudioManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // A cube dropped within half a unit of an untaped tape of its own character is laid there.
        for (int side = 0; side < 2; side++)
        {
            for (int i = looseCubes[side].Count - 1; i >= 0; i--)
            {
                GameObject cube = looseCubes[side][i];
                char character = CharacterOf(cube);
                foreach (TapeController tape in tapes)
                {
                    Vector3 distance = cube.transform.position - tape.transform.position;
                    distance.y = 0;
                    if (tape.side == side && !tape.isTaped && tape.correctChar == character && distance.magnitude < 0.5f)
                    {
                        LayCube(cube, tape);
                        break;
                    }
                }
            }
        }
    }

    public void InitiateFloor(int poemNo0, int poemNo1)
    {
        gameManager.player[0].numberOfSentences = SpawnPoem(0, poemNo0, true);
        gameManager.player[1].numberOfSentences = SpawnPoem(1, poemNo1, true);
        gameManager.SetControllButtonsAndGradeGeese(0, true);
        gameManager.SetControllButtonsAndGradeGeese(1, true);
        gameManager.gameIsActive = true;
        spawnFinished = true;
    }

    public void InitiateSingleFloor(int poemNo)
    {
        gameManager.player[0].numberOfSentences = SpawnPoem(0, poemNo, false);
        gameManager.SetControllButtonsAndGradeGeese(0, true);
        gameManager.gameIsActive = true;
        spawnFinished = true;
    }

    /// <summary>
    /// Returns the number of sentences. Sentences longer than five characters get the Medium tape.
    /// </summary>
    int SpawnPoem(int side, int poemNo, bool isTwoPlayer)
    {
        string[] sentences = gameManager.poemController.poems[poemNo].text.Split(new char[] { '，', '。', '？', '！', '；' }, System.StringSplitOptions.RemoveEmptyEntries);
        float offset = side * GameManager2.middleOffset;
        int tapeNumber = 0;
        for (int row = 0; row < sentences.Length; row++)
        {
            for (int collum = 0; collum < sentences[row].Length; collum++)
            {
                char character = sentences[row][collum];
                Vector3 position = new Vector3(offset + collum * 2f, 0, row * 2f);
                GameObject tape;
                if (isTwoPlayer)
                {
                    tape = sentences[row].Length > 5 ? tapeSpawner.SpawnTapeMedium(character, position, side, tapeNumber++) : tapeSpawner.SpawnTape(character, position, side, tapeNumber++);
                }
                else
                {
                    tape = sentences[row].Length > 5 ? tapeSpawner.SpawnTapeMedium(character, position) : tapeSpawner.SpawnTape(character, position);
                }
                TapeController tapeController = tape.GetComponent<TapeController>();
                tapeController.isText = true;
                tapeController.row = row;
                tapeController.collum = collum;
                tapeController.sentenceNumber = row;
                tapeController.side = side;
                tapes.Add(tapeController);

                // The cube area lies in front of the tapes, clear of them.
                GameObject cube = cubeSpawner.SpawnCube(character, new Vector3(offset + Random.Range(-20f, 20f), 1, Random.Range(-20f, -5f)));
                cubes.Add(cube);
                looseCubes[side].Add(cube);
            }
        }
        return sentences.Length;
    }

    /// <summary>
    /// From that sentence on, the first sentence with an untaped tape gets its cube. Returns that
    /// sentence, -1 when every sentence from there on is full, -2 when no loose cube of the
    /// character is left.
    /// </summary>
    public int ShowWord(int side, int sentence)
    {
        foreach (TapeController tape in tapes)
        {
            if (tape.side == side && tape.sentenceNumber >= sentence && !tape.isTaped)
            {
                GameObject cube = LooseCube(side, tape.correctChar);
                if (cube == null)
                {
                    return -2;
                }
                // Counted before the cube is laid, since the last cube finishes the round.
                gameManager.player[side].wordHelped++;
                LayCube(cube, tape);
                return tape.sentenceNumber;
            }
        }
        return -1;
    }

    public void ShowSentence(int side, int sentence)
    {
        FillTapes(side, sentence);
    }

    /// <summary>
    /// Lays every cube of the side; no help is counted.
    /// </summary>
    public void Solve(int side)
    {
        FillTapes(side, -1);
    }

    /// <summary>
    /// sentence -1 fills the whole side; a single sentence counts one help per character.
    /// </summary>
    void FillTapes(int side, int sentence)
    {
        foreach (TapeController tape in tapes)
        {
            if (tape.side == side && !tape.isTaped && (sentence == -1 || tape.sentenceNumber == sentence))
            {
                GameObject cube = LooseCube(side, tape.correctChar);
                if (cube != null)
                {
                    if (sentence != -1)
                    {
                        tape.foundMatchInShowSentence = true;
                        gameManager.player[side].wordHelped++;
                    }
                    LayCube(cube, tape);
                }
            }
        }
    }

    public void ClearFloor()
    {
        foreach (TapeController tape in tapes)
        {
            Destroy(tape.gameObject);
        }
        foreach (GameObject cube in cubes)
        {
            Destroy(cube);
        }
        tapes.Clear();
        cubes.Clear();
        looseCubes[0].Clear();
        looseCubes[1].Clear();
    }

    GameObject LooseCube(int side, char character)
    {
        return looseCubes[side].Find(cube => CharacterOf(cube) == character);
    }

    char CharacterOf(GameObject cube)
    {
        return cube.GetComponent<TextMeshPro>().text[0];
    }

    /// <summary>
    /// The cube moves onto the tape; the side's last tape finishes the side.
    /// </summary>
    void LayCube(GameObject cube, TapeController tape)
    {
        cube.transform.position = tape.transform.position;
        tape.isTaped = true;
        looseCubes[tape.side].Remove(cube);
        audioManager.Ding();
        if (!tapes.Exists(t => t.side == tape.side && !t.isTaped))
        {
            gameManager.player[tape.side].hasFinished = true;
            gameManager.FinishGame(tape.side);
        }
    }
}
