/*
 * Plays the UI button sound on every button click and dropdown change under the object. Listeners
 * are added in Start and removed in OnDestroy, each time for the controls found at that moment,
 * inactive ones included.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFramework;
using GameFramework.Event;
using UnityGameFramework.Runtime;
using GameSlash;
using Utility = GameSlash.Utility;

public class UGuiController : MonoBehaviour
{
    public UGuiController()
    {
    }

    // Start is called before the first frame update
    private void Start()
    {
        // A button added after Start gets no sound, because the search runs only here.
        Button[] buttons = this.GetComponentsInChildren<Button>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].onClick.AddListener(OnButtonClickSound);
        }
        Dropdown[] dropdowns = this.GetComponentsInChildren<Dropdown>(true);
        for (int i = 0; i < dropdowns.Length; i++)
        {
            dropdowns[i].onValueChanged.AddListener(OnDropdownValueChanged);
        }
    }

    private void OnDropdownValueChanged(int value)
    {
        GameSoundManager.Instance.PlayUISound("Effect_UI_Button",false);
    }

    private void OnButtonClickSound()
    {
        GameSoundManager.Instance.PlayUISound("Effect_UI_Button",false);
    }

    private void OnDestroy()
    {
        // The search runs again, so only controls that are still under the object are unhooked.
        Button[] buttons = this.GetComponentsInChildren<Button>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].onClick.RemoveListener(OnButtonClickSound);
        }
        Dropdown[] dropdowns = this.GetComponentsInChildren<Dropdown>(true);
        for (int i = 0; i < dropdowns.Length; i++)
        {
            dropdowns[i].onValueChanged.RemoveListener(OnDropdownValueChanged);
        }
    }
}
