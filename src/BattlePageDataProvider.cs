using UnityEngine;
using Game;

/// <summary>
/// Provides level groups for BattlePage. While a training battle is active, it returns training
/// levels and ignores mode and camp.
/// </summary>
public class BattlePageDataProvider : UIDataProvider
{
    // Args: mode, camp
    public override object[] getData(params object[] parameters)
    {
        if (CourseManager.Instance.TrainingEnable
         && CourseManager.Instance.CheckTrainingBattleIndex(CourseManager.TrainingBattleIndex))
        {
            // The saved training index defaults to 0 when no key is stored.
            int index = PlayerPrefs.HasKey(CourseManager.TrainingBattleKey)
                        ? PlayerPrefs.GetInt(CourseManager.TrainingBattleKey)
                        : 0;
            return GameApp.Instance.SelfData.GetAvaliableTrainingLevels(index).ToArray();
        }
        else if (parameters.Length > 1)
        {
            return GameApp.Instance.SelfData.GetAvaliableLevels((int)parameters[0], (int)parameters[1]).ToArray();
        }
        else
        {
            // With only a mode given, camp -1 is passed, which is how OnModeClicked calls it.
            return GameApp.Instance.SelfData.GetAvaliableLevels((int)parameters[0],-1).ToArray();
        }
    }

    /// <summary>
    /// Expects (mode, camp) as ints; any other type throws on the cast. BattlePage locks the tab
    /// of a camp with no level.
    /// </summary>
    public bool CheckAvaliableCampLevel(params object[] parameters)
    {
        return GameApp.Instance.SelfData.CheckAvaliableCampLevel((int)parameters[0], (int)parameters[1]);    
    }
}
