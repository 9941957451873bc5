/*
 * When clicked, hides its own object, resumes the battle and reports a full-mask tutorial click.
 */
using GameFramework.Event;
using UnityEngine;
using UnityEngine.EventSystems;

public class UITutorialClick : MonoBehaviour
{
    public void OnClick()
    {
        this.gameObject.SetActive(false);
        GameSlash.GameEntry.Event.Fire(this, new BattleStateEvent(BridgeState.UIResume));
        GameSlash.GameEntry.Event.Fire(this, new TutorialEventArgs(TutorialOperation.CLICKFULLMASK));
    }

}
