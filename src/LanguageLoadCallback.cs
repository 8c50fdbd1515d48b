/// <summary>
/// Called by LanguageManager after it has loaded a language.
/// </summary>
public delegate void LanguageLoadCallback();
