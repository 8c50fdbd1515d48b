/// <summary>
/// Names the music clip to play for a scene.
/// </summary>
public delegate string MusicClipNameSupplier(string sceneName);
