/// <summary>
/// A music track by the name of its clip under Resources/Music.
/// </summary>
[System.Serializable]
public class AudioClipRef {
	public string name;
}
