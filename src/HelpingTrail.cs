using UnityEngine;

/// <summary>
/// Empty component with only the default lifecycle stubs.
/// </summary>
public class HelpingTrail : MonoBehaviour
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
