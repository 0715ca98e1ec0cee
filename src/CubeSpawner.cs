using UnityEngine;
using TMPro;

public class CubeSpawner : MonoBehaviour
{
    public GameObject cubePrefab;

    /// <summary>
    /// The cube shows its character in its TextMeshPro, which is where the floor reads it.
    /// </summary>
    public GameObject SpawnCube(char character, Vector3 spawnPosition)
    {
        GameObject characterCube = Instantiate(cubePrefab, spawnPosition, Quaternion.Euler(0, 0, 0));
        characterCube.GetComponent<TextMeshPro>().text = character.ToString();
        return characterCube;
    }
}
