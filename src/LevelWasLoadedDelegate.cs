/// <summary>
/// Appelé par SceneController.executeDelegate avec l'index de build de la scène active.
/// </summary>
public delegate void LevelWasLoadedDelegate(int inBuildIndex);
