using UnityEngine;

/// <summary>
/// A cube of the game title. GameManager2 sets its launch vector at start and makes it jump when a
/// game starts.
/// </summary>
public class CubeControllerGameTitle : MonoBehaviour
{
    public Vector3 movement;
    Vector3 velocity;

    // Update is called once per frame
    void Update()
    {
        transform.position = transform.position + velocity * Time.deltaTime;
    }

    /// <summary>
    /// Launches the cube along movement with a random strength between the two numbers.
    /// </summary>
    public void Jump(int minStrength, int maxStrength)
    {
        velocity = movement * Random.Range(minStrength, maxStrength);
    }
}
