/// <summary>
/// Turns a text into the text to show, e.g. a snippet key into its translation.
/// </summary>
public delegate string TranslationFunction(string text);
