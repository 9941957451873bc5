/*
 * Shifts each follower's local X once at start by the battle form's PercentX value, for screen
 * adaptation.
 */
using UnityEngine;

public class TutuorialFollowUI : MonoBehaviour
{
    public RectTransform[] Followers;
    
    void Start()
    {
        //解决屏幕适配UI
        var uiBgX = GameSlash.GameBattleUIForm.PercentX();
        for (int i = 0; i < Followers.Length; i++)
        {
            var rt = Followers[i].rectTransform();
            rt.AddLocalPositionX(uiBgX);
        }
    }
}
