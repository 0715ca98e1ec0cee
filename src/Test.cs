/*
 * Defines poem records, the tape objects that each carry one answer character, a spawner that
 * creates and numbers those tapes, a plane that glides to a fixed spot once set, and the enums for
 * buttons, line length, poetic form and dynasty. Each Poem takes the next value of a shared static
 * counter as its serial number. TapeSpawner writes the answer character and serial number into the
 * TapeController of every tape it creates. WinningPlaneController stays hidden until Set is
 * called, and Update then advances its drop each frame.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

[System.Serializable]
public class Poem
{
    /// <summary>
    /// Shared by all Poem instances and never reset here: each constructor reads it and then
    /// increments it, so the first poem gets 0 and the second gets 1.
    /// </summary>
    public static int serialNumberCount = 0;
    public int serialNumber;
    public YanEnum yan;
    public StyleEnum style;
    public int level;
    public string title;
    public string poet;
    public string text;
    public DynastyEnum dynasty;
    public bool threeHundred;
    public int bubianGrade;
    /// <summary>
    /// The first constructor never sets this, so it stays false there, as do threeHundred and
    /// bubianGrade (0) in the first two constructors.
    /// </summary>
    public bool juejuEquivalent = false;
    public Poem(YanEnum yanP, StyleEnum styleP, int levelP, string titleP, string poetP, string textP, DynastyEnum dynastyP)
    {
        yan = yanP;
        style = styleP;
        level = levelP;
        poet = poetP;
        text = textP;
        dynasty = dynastyP;
        title = titleP;
        serialNumber = serialNumberCount++;
    }
    /// <summary>
    /// A call with a bool as its eighth argument binds here. A call with exactly seven arguments
    /// binds to the first constructor, since C# prefers the overload that needs no default values.
    /// </summary>
    public Poem(YanEnum yanP, StyleEnum styleP, int levelP, string titleP, string poetP, string textP, DynastyEnum dynastyP, bool jueju=false)
    {
        yan=yanP;
        style = styleP;
        level = levelP;
        poet = poetP;
        text = textP;
        dynasty = dynastyP;
        title = titleP;
        juejuEquivalent = jueju;
        serialNumber = serialNumberCount++;
    }
    /// <summary>
    /// Reached when the eighth argument is an int grade; any trailing arguments left out fall back
    /// to grade 0, jueju false and tH false.
    /// </summary>
    public Poem(YanEnum yanP, StyleEnum styleP, int levelP, string titleP, string poetP, string textP, DynastyEnum dynastyP, int grade=0, bool jueju=false,bool tH=false)
    {
        yan=yanP;
        style = styleP;
        level = levelP;
        poet = poetP;
        text = textP;
        dynasty = dynastyP;
        title = titleP;
        bubianGrade = grade;
        juejuEquivalent = jueju;
        threeHundred = tH;
        serialNumber = serialNumberCount++;
    }

}
public class TapeController : MonoBehaviour
{
    public char correctChar;
    public bool isTaped;
    public int serialNumber;
    public bool isText;
    public bool isTitle;
    public bool isUsed;
    public int collum;
    public int row;
    public int sentenceNumber;
    public int side;
    public bool foundMatchInShowSentence;
    // Start is called before the first frame update
    void Start()
    {
        // Cleared on Start so every new tape begins without a match.
        foundMatchInShowSentence = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
public class TapeSpawner : MonoBehaviour
{
    public GameObject tapePrefab;
    public GameObject tapePrefabMedium;
    GameObject guidanceTape;
    char correctChar;
    TapeController tapeController;
    /// <summary>
    /// Per-spawner counter shared by both single-argument spawn methods, so normal and medium tapes
    /// draw from one sequence starting at 0.
    /// </summary>
    int tapeNumber=0;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public GameObject SpawnTape(char characterAsAnswer,Vector3 spawnPosition)
    {
        // guidanceTape and tapeController are overwritten on every call; callers should keep the
        // returned object.
        guidanceTape = Instantiate(tapePrefab, spawnPosition, Quaternion.Euler(0, 0, 0));
        tapeController = guidanceTape.GetComponent<TapeController>();
        tapeController.correctChar = characterAsAnswer;

        tapeController.serialNumber = tapeNumber++;

        return guidanceTape;

    }
    public GameObject SpawnTape(char characterAsAnswer, Vector3 spawnPosition,int side,int tapeNumber2p)
    {
        // Both sides are created with the same 175-degree yaw.
        if (side == 0)
        {
            guidanceTape = Instantiate(tapePrefab, spawnPosition, Quaternion.Euler(0, 175, 0));
        }
        else
        {
            guidanceTape = Instantiate(tapePrefab, spawnPosition, Quaternion.Euler(0, 175, 0));
        }
        tapeController = guidanceTape.GetComponent<TapeController>();
        tapeController.correctChar = characterAsAnswer;
        tapeController.side=side;
        // The caller supplies the number, so tapeNumber is not advanced by this overload.
        tapeController.serialNumber = tapeNumber2p;
        return guidanceTape;
    }
    public GameObject SpawnTapeMedium(char characterAsAnswer, Vector3 spawnPosition)
    {
        guidanceTape = Instantiate(tapePrefabMedium, spawnPosition, Quaternion.Euler(0, 0, 0));
        tapeController = guidanceTape.GetComponent<TapeController>();
        tapeController.correctChar = characterAsAnswer;

        tapeController.serialNumber = tapeNumber++;

        return guidanceTape;

    }
    public GameObject SpawnTapeMedium(char characterAsAnswer, Vector3 spawnPosition, int side, int tapeNumber2p)
    {
        if (side == 0)
        {
            guidanceTape = Instantiate(tapePrefabMedium, spawnPosition, Quaternion.Euler(0, 175, 0));
        }
        else
        {
            guidanceTape = Instantiate(tapePrefabMedium, spawnPosition, Quaternion.Euler(0, 175, 0));
        }
        tapeController = guidanceTape.GetComponent<TapeController>();
        tapeController.correctChar = characterAsAnswer;
        tapeController.serialNumber = tapeNumber2p;
        tapeController.side = side;
        return guidanceTape;
    }

}
public class TestSliderController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
public class WinningPlaneController:MonoBehaviour
{
    bool isDropping;
    Vector3 originalPosition;
    public Vector3 destination;

    // Start is called before the first frame update
    void Start()
    {
        // Starts hidden at a fixed position, and the destination assigned here replaces any value
        // set in the inspector.
        GetComponent<MeshRenderer>().enabled = false;
        transform.position = new Vector3(-80f, 40f, -3f);
        destination = new Vector3(-38.5f, 53.8f, -6.9f);
    }

    // Update is called once per frame
    void Update()
    {
        if (isDropping)
        {
            // The direction stays fixed from the start point, while speed is the remaining
            // distance times 0.6 per second. At 10 units away the plane moves 6 units per second,
            // so it slows as it nears the target.
            transform.Translate((destination - originalPosition).normalized * (transform.position - destination).magnitude * 0.6f * Time.deltaTime);
            // Because the speed approaches zero, the plane snaps to the destination once it is
            // within 0.05 units.
            if ((transform.position - destination).magnitude<0.05)
            {
                transform.position = destination;
                isDropping = false;
            }
        }
    }
    public void Set()
    {
        GetComponent<MeshRenderer>().enabled = true;
        // Captures the position at call time as the start point for the drop direction.
        originalPosition = transform.position;
        isDropping = true;
    }
}
public enum ButtonEnum
{
    help0,
    help1,
    pause0,
    pause1,
    startSingle,
    startDouble,
    end0,
    end1,
    continue0,
    continue1,
    confirm0,
    confirm1,
    unconfirm0,
    unconfirm1,
    difficulty0,
    difficulty1,
    difficulty2,
    retry0,
    skip0,
    difficultyOther,
    settings,
    clearRecords,
    about,
    backFromSettings,
    backFromChallenge,
}
public enum ButtonTypeEnum
{
    normal,
    longDelayed,
    shortDelayed,
}
public enum YanEnum
{
    其他,
    /// <summary>
    /// Setting 三 to 3 makes 三 through 八 equal 3 through 8, so each value is the character count per
    /// line, while 其他 is 0.
    /// </summary>
    三=3,
    四,
    五,
    六,
    七,
    八,
}
public enum StyleEnum
{
    绝句,
    律诗,
    古诗,
    乐府,
    其他,
    词,
    曲,
}
public enum DynastyEnum
{
    先秦,
    汉,
    三国,
    晋,
    南北朝,
    隋,
    唐,
    五代十国,
    宋,
    辽,
    金,
    元,
    明,
    清,
    民国,
    当代,
    未知,
}
