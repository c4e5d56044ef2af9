/// <summary>
/// One value per menu screen: main, stage select, level select, controls, quit.
/// </summary>
public enum MainMenuStatus
{
	isMain, isStageSelect, isLevelSelect, isControlPanel, isQuit
}
