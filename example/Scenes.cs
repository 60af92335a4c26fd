// The scenes by the numbers the code loads, as the engine's scene list would hold them.
public static class Scenes
{
    public static bool Build(int n)
    {
        switch (n)
        {
            case 0: TitleScenes.BuildSplash(); return true;
            case 1: TitleScenes.BuildOpening(); return true;
            case 2: TitleScenes.BuildTitle(); return true;
            case 3: StageScenes.BuildStory(); return true;
            case 4: StageScenes.BuildSurvival(); return true;
            case 8:
            case 10: TitleScenes.BuildChapterCutscene(); return true;
            case 9: StageScenes.BuildTutorial(); return true;
            default: return false;
        }
    }
}
