/// <summary>
/// The awards for levelling up. None of its members is used by these scripts.
/// </summary>
public class LevelupAwardConfiguration {
}
