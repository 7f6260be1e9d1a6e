/// <summary>
/// Four race modes, with underlying values 0 to 3 in the order declared.
/// </summary>
public enum RaceMode { Single, Ghost, Battle, Multiplayer }
