/*
 * Acts as a loading step for the story scene that queues no requests of its own: Start resets and
 * starts an empty list, and doSuccess always returns true.
 */
using UnityEngine;
using UnityEngine.UI;


public class LoadStatus_SceneSetStory : SaveLoadStatusListBase
{
    public LoadStatus_SceneSetStory()
    {
    }

    /// <summary>
    /// One static instance serves every caller of SetupInit.
    /// </summary>
    static readonly LoadStatus_SceneSetStory Inst = new LoadStatus_SceneSetStory();
    public static LoadStatus_SceneSetStory SetupInit()
    {
        return Inst;
    }

    public override SaveLoadStatusBase Start()
    {
        ListInit();
        ListStart();
        return base.Start();
    }
    protected override bool doSuccess()
    {
        return true;
    }

    protected override void doError()
    {
    }
    protected override void doReboot()
    {
    }
    protected override void doDebugSuccess()
    {
    }
}
