using UnityEngine;

/// <summary>
/// Plays the story scenes (StoryUIThings, one step a child) on its panel; after a scene's last step
/// the fight of the saved continue level starts.
/// </summary>
public class StoryDirector : MonoSingleton<StoryDirector>
{
    /// <summary>
    /// By scene index; the scenes before fights 3, 4 and 5 are 3, 5 and 7.
    /// </summary>
    public StoryUIThings[] StoryScenes;
    protected StoryUIThings currentScene;
    protected int nextStep;

    public void ChangeSceneByIdx(int idx)
    {
        UIGameCanvas.Instance.OpenPanelByGOName(this.gameObject.name);
        if (currentScene != null)
        {
            currentScene.gameObject.SetActive(false);
        }
        currentScene = StoryScenes[idx];
        currentScene.gameObject.SetActive(true);
        // hides the steps, also on a second showing
        currentScene.Awake();
        nextStep = 0;
    }

    public void PlayNextStep()
    {
        if (nextStep > 0)
        {
            currentScene.transform.GetChild(nextStep - 1).gameObject.SetActive(false);
        }
        if (nextStep < currentScene.transform.childCount)
        {
            currentScene.transform.GetChild(nextStep).gameObject.SetActive(true);
            nextStep++;
            return;
        }

        // the story is over
        currentScene.gameObject.SetActive(false);
        GamePlayCtrl.Instance.StartFight(GameSaveData.GetSavedSessionData().ContinueLevel);
    }
}
