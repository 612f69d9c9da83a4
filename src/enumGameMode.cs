/// <summary>
/// Game modes that Config.gameMode holds as an int.
/// </summary>
public enum enumGameMode {
	MODE_CAMPAIGN,
	MODE_SURVIVAL
}
