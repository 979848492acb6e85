/// <summary>
/// Pursuer kinds, cast from the player's character preset.
/// </summary>
public class CharacterData {
	public enum Enum { Goblin, Warrior, Ghost, Spider }
}
