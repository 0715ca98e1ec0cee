public partial class PoemController : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Public field, so Unity serializes it and it can be filled in the Inspector.
    /// </summary>
    public System.Collections.Generic.List<string> poets;
    /// <summary>
    /// Poem must be serializable for Unity to show and save this list.
    /// </summary>
    public System.Collections.Generic.List<Poem> poems;
    private void Start() {
    }
}
