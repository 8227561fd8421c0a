/// <summary>
/// Groups compass directions and the two engine sounds as nested enums.
/// </summary>
public class Enums {

	public enum Direction { North, East, South, West }

	public enum ButtonSounds { EngineStart, EngineStop }
}
