/*
 * Saves game progress as binary files under Application.persistentDataPath. Each challenge mode
 * has its own file holding the list of cleared poem numbers, and one settings file holds the sound
 * flag and the two-player grade. Both SaveChallenge and LoadChallenge pick their file name from
 * gameManager.challengeMode, so the mode must be set before either is called. Each method opens a
 * stream in the shared fields, reads or writes in a fixed order, and closes it before returning.
 * LoadSettings applies the loaded values straight to audioManager and gameManager instead of
 * returning them.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameSL : MonoBehaviour
{
    /// <summary>
    /// Shared by every method. Each method assigns a new stream here and closes it through its
    /// reader or writer before returning, so no stream stays open between calls.
    /// </summary>
    private FileStream fileStream;
    private BinaryWriter fileWriter;
    private BinaryReader fileReader;

    /// <summary>
    /// Supplies the challenge mode that picks the file name, and receives the loaded two-player
    /// grade and dropdown value.
    /// </summary>
    public GameManager2 gameManager;
    /// <summary>
    /// Source of the saved sound flag and target of the loaded one.
    /// </summary>
    public AudioManager audioManager; 

    /// <summary>
    /// Writes an Int32 count followed by one Int32 per poem number, in list order. For {3, 8} that
    /// is 12 bytes holding 2, 3 and 8. File.OpenWrite does not truncate, so bytes from a longer
    /// earlier save stay past the end, but LoadChallenge reads only as many entries as the count
    /// says.
    /// </summary>
    public void SaveChallenge(List<int> clearedPoems)
    {
        switch (gameManager.challengeMode)
        {
            case GameManager2.ChallengeMode.g1:
                fileStream = File.OpenWrite(Application.persistentDataPath + "/g1");
                fileWriter = new BinaryWriter(fileStream);
                break;
            case GameManager2.ChallengeMode.g2:
                fileStream = File.OpenWrite(Application.persistentDataPath + "/g2");
                fileWriter = new BinaryWriter(fileStream);
                break;
            case GameManager2.ChallengeMode.g3:
                fileStream = File.OpenWrite(Application.persistentDataPath + "/g3");
                fileWriter = new BinaryWriter(fileStream);
                break;
            case GameManager2.ChallengeMode.g4:
                fileStream = File.OpenWrite(Application.persistentDataPath + "/g4");
                fileWriter = new BinaryWriter(fileStream);
                break;
            case GameManager2.ChallengeMode.g5:
                fileStream = File.OpenWrite(Application.persistentDataPath + "/g5");
                fileWriter = new BinaryWriter(fileStream);
                break;
            case GameManager2.ChallengeMode.g6:
                fileStream = File.OpenWrite(Application.persistentDataPath + "/g6");
                fileWriter = new BinaryWriter(fileStream);
                break;
            case GameManager2.ChallengeMode.xian:
                fileStream = File.OpenWrite(Application.persistentDataPath + "/xian");
                fileWriter = new BinaryWriter(fileStream);
                break;
            case GameManager2.ChallengeMode.sheng:
                fileStream = File.OpenWrite(Application.persistentDataPath + "/sheng");
                fileWriter = new BinaryWriter(fileStream);
                break;
            case GameManager2.ChallengeMode.jing:
                fileStream = File.OpenWrite(Application.persistentDataPath + "/jing");
                fileWriter = new BinaryWriter(fileStream);
                break;
            case GameManager2.ChallengeMode.tang:
                fileStream = File.OpenWrite(Application.persistentDataPath + "/tang");
                fileWriter = new BinaryWriter(fileStream);
                break;
            case GameManager2.ChallengeMode.han:
                fileStream = File.OpenWrite(Application.persistentDataPath + "/han");
                fileWriter = new BinaryWriter(fileStream);
                break;
            case GameManager2.ChallengeMode.song:
                fileStream = File.OpenWrite(Application.persistentDataPath + "/song");
                fileWriter = new BinaryWriter(fileStream);
                break;
            case GameManager2.ChallengeMode.mo:
                fileStream = File.OpenWrite(Application.persistentDataPath + "/mo");
                fileWriter = new BinaryWriter(fileStream);
                break;
        }

        fileWriter.Write(clearedPoems.Count);
        foreach(int poemNo in clearedPoems)
        {
            fileWriter.Write(poemNo);
        }
        // Closing the writer flushes it and also closes fileStream.
        fileWriter.Close();
    }

    /// <summary>
    /// Returns null both when the mode has no file name and when its file does not exist yet, and
    /// an empty list when the saved count is zero, so callers must check for null.
    /// </summary>
    public List<int> LoadChallenge()
    {
        List<int> clearedPoems = new List<int>();

        string path;
        switch (gameManager.challengeMode)
        {
            case GameManager2.ChallengeMode.g1:
                path = Application.persistentDataPath + "/g1";
                break;
            case GameManager2.ChallengeMode.g2:
                path = Application.persistentDataPath + "/g2";
                break;
            case GameManager2.ChallengeMode.g3:
                path = Application.persistentDataPath + "/g3";
                break;
            case GameManager2.ChallengeMode.g4:
                path = Application.persistentDataPath + "/g4";
                break;
            case GameManager2.ChallengeMode.g5:
                path = Application.persistentDataPath + "/g5";
                break;
            case GameManager2.ChallengeMode.g6:
                path = Application.persistentDataPath + "/g6";
                break;
            case GameManager2.ChallengeMode.xian:
                path = Application.persistentDataPath + "/xian";
                break;
            case GameManager2.ChallengeMode.sheng:
                path = Application.persistentDataPath + "/sheng";
                break;
            case GameManager2.ChallengeMode.jing:
                path = Application.persistentDataPath + "/jing";
                break;
            case GameManager2.ChallengeMode.tang:
                path = Application.persistentDataPath + "/tang";
                break;
            case GameManager2.ChallengeMode.han:
                path = Application.persistentDataPath + "/han";
                break;
            case GameManager2.ChallengeMode.song:
                path = Application.persistentDataPath + "/song";
                break;
            case GameManager2.ChallengeMode.mo:
                path = Application.persistentDataPath + "/mo";
                break;
            default:
                return null;
        }

        if (File.Exists(path))
        {
            fileStream = File.OpenRead(path);
            fileReader = new BinaryReader(fileStream);
            // The count prefix decides how many Int32 values follow; a file shorter than that
            // makes ReadInt32 throw an end-of-stream exception.
            int numberOfPoems = fileReader.ReadInt32();
            for (int i = 0; i < numberOfPoems; i++)
            {
                clearedPoems.Add(fileReader.ReadInt32());
            }
            fileReader.Close();
            return clearedPoems;
        }
        return null;
    }
    /// <summary>
    /// Deletes the thirteen challenge files but leaves the settings file. File.Delete does not
    /// throw for a file that is absent, so a mode that was never saved causes no error.
    /// </summary>
    public void ClearRecords()
    {
        File.Delete(Application.persistentDataPath + "/g1");
        File.Delete(Application.persistentDataPath + "/g2");
        File.Delete(Application.persistentDataPath + "/g3");
        File.Delete(Application.persistentDataPath + "/g4");
        File.Delete(Application.persistentDataPath + "/g5");
        File.Delete(Application.persistentDataPath + "/g6");
        File.Delete(Application.persistentDataPath + "/xian");
        File.Delete(Application.persistentDataPath + "/sheng");
        File.Delete(Application.persistentDataPath + "/jing");
        File.Delete(Application.persistentDataPath + "/tang");
        File.Delete(Application.persistentDataPath + "/han");
        File.Delete(Application.persistentDataPath + "/song");
        File.Delete(Application.persistentDataPath + "/mo");
    }
 
    /// <summary>
    /// Writes a one-byte Boolean and then an Int32. LoadSettings reads them back in this order, so
    /// the two methods must change together.
    /// </summary>
    public void SaveSettings()
    {
        fileStream = File.OpenWrite(Application.persistentDataPath + "/settings");
        fileWriter = new BinaryWriter(fileStream);
        fileWriter.Write(audioManager.SoundOn);
        fileWriter.Write(gameManager.twoPlayerGrade);
        fileWriter.Close();
    }
    /// <summary>
    /// Does nothing when no settings have been saved, leaving the current sound state and grade as
    /// they are.
    /// </summary>
    public void LoadSettings()
    {
        if (File.Exists(Application.persistentDataPath + "/settings"))
        {
            fileStream = File.OpenRead(Application.persistentDataPath + "/settings");
            fileReader = new BinaryReader(fileStream);
            // Read in the same order SaveSettings wrote them.
            bool isSoundOn = fileReader.ReadBoolean();
            int twoPlayerGrade = fileReader.ReadInt32();
            // Loading settings sets the volume at once, with no fade and no click.
            audioManager.AudioSwitch(isSoundOn, true);
            gameManager.TwoPlayerGradeChange(twoPlayerGrade);
            // Sets the dropdown as well, so the displayed choice matches the grade just applied.
            gameManager.twoPlayerDropdown.value = twoPlayerGrade;
            fileReader.Close();
        }
    }
}
