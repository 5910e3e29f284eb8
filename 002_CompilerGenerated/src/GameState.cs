/// <summary>
/// Commands Button_controller sends to Game_UI.setGameState; the values are the codes of
/// Game_UI.runGameCode.
/// </summary>
[System.Serializable]
public enum GameState{

	View_STATIC = 0,
	View_TIPINSTRUCTIONS = 9,
	View_LOOKDOWN = 10,
	View_WARMINGUP = 11
}
