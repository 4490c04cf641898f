/// <summary>
/// Holds the game's words. None of its members is used by these scripts.
/// </summary>
public class WordManager {
}
