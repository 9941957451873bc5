using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Unique: the level's tutorial steps and the index of the current one.
/// </summary>
[Game, Unique]
public class TutorialComponent : IComponent
{
    public int LevelID;
    public int TutorialIndex;
    public List<TutorialInfo> TutorialLists;

    public TutorialInfo GetInfo()
    {
        return TutorialLists[TutorialIndex];
    }

    public bool IsDone()
    {
        return TutorialIndex >= TutorialLists.Count - 1;
    }

    public void Next()
    {
        TutorialIndex++;
    }
}
