/// <summary>
/// The game modes, in the order of GamesManager.gameModes.
/// </summary>
public static class GameModeButton {

    public enum Mode { CLASSIC, MASTERSHOT, COLORSNIPER, CLOCKWORK }
}
