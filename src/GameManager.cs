/*
 * Holds static scene-navigation state. LoadStage records the stage and level indices and looks up
 * the stage before loading the level scene by build index, so that scene can read them through
 * GetStage and GetLevelIndex.
 */
using UnityEngine.SceneManagement;

public static class GameManager
{
    private const int menuSceneIndex = 1;
    private const int levelSceneIndex = 2;

    /// <summary>
    /// Stays null until LoadStage runs, so GetStage returns null before then.
    /// </summary>
    private static StageObject currentStage = null;

    public static int currentLevelIndex;
    public static int currentStageIndex;
    
    public static void LoadStage(int stageIndex, int levelIndex)
    {
        currentStageIndex = stageIndex;
        currentLevelIndex = levelIndex;
        currentStage = LevelDatabase.GetStage(stageIndex);
        SceneManager.LoadScene(levelSceneIndex);
    }

    public static StageObject GetStage()
    {
        return currentStage;
    }

    public static int GetLevelIndex()
    {
        return currentLevelIndex;
    }

    public static void LoadLevelMenu()
    {
        SceneManager.LoadScene(menuSceneIndex);
    }

    public static UnityEngine.AsyncOperation LoadMenuAsyncOp()
    {
      return SceneManager.LoadSceneAsync(menuSceneIndex);  
    }

    public static void QuitGame()
    {
        UnityEngine.Application.Quit();
    }
}
