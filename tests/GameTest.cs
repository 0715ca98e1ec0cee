/*
 * Base of every test class: game, engine and console state are static, so tests run one at a time,
 * each instance saving under a temporary folder and capturing the console, where the AudioSource
 * stub prints its sounds. Do fails a test on any command whose reply is not empty.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's own scene with a save folder of its own and plays it with the
/// example's typed commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string saves = Directory.CreateTempSubdirectory().FullName;
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Application.persistentDataPath = saves;
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Directory.Delete(saves, true);
    }

    protected static void Start(bool testing = false)
    {
        Engine.Reset();
        Program.Start(testing);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.Equal("", Program.Command(command));
        }
    }

    /// <summary>
    /// Looked up by name on every use, so after a scene reload it yields the new manager.
    /// </summary>
    protected static GameManager2 Game => GameObject.Find("Game Manager").GetComponent<GameManager2>();

    protected static Poem PoemOf(int side) => Game.poemController.poems[Game.player[side].currentPoemNo];

    protected static TapeController[] Tapes(int side) => Program.Tapes(side).ToArray();

    protected static string FloorText(int side) => string.Concat(Tapes(side).Select(t => t.correctChar));

    protected static void Play(int side)
    {
        foreach (TapeController tape in Tapes(side).Where(t => !t.isTaped).ToList())
        {
            Do($"put {side} {tape.row} {tape.collum} {tape.correctChar}");
        }
    }

    protected static void StartSolo()
    {
        Start();
        // Opens the solo menu, picks difficulty 0 and waits 1.5 seconds before the floor is read.
        Do("click ChooseSingleDifficulty", "click SetSingleDifficultyAndStartGame 0", "wait 1.5");
    }
}
