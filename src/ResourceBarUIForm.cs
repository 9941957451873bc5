/*
 * Shows gold and star counts and a back button. A ResourceBarData decides which parts are visible
 * and what the back button does. While the form is open, it listens for refresh events and reads
 * fresh values from game logic.
 */
using System;
using DG.Tweening;
using Game.GameFramework.Extensions.UI;
using GameFramework.Event;
using GameSlash;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResourceBarUIForm : UGuiFormLogic
{

    [SerializeField] private GameObject CloseBtnObj;
    [SerializeField] private GameObject GoldContent;

    [SerializeField] private GameObject StarContent;

    [SerializeField] private TextMeshProUGUI GoldText;

    [SerializeField] private TextMeshProUGUI StarText;

    private ResourceBarData mResourceData;

    protected internal override void OnInit(object userData)
    {
        base.OnInit(userData);
        ShowResourcebar(userData);
    }

    protected internal override void OnOpen(object userData)
    {
        base.OnOpen(userData);
        // Subscribe and Unsubscribe are paired across OnOpen and OnClose, so a closed form gets no
        // refreshes.
        GameEntry.Event.Subscribe(ResourceBarRefreshEventArgs.EventId,OnRefreshResourceBar);
    }

    protected internal override void OnClose(object userData)
    {
        base.OnClose(userData);
        GameEntry.Event.Unsubscribe(ResourceBarRefreshEventArgs.EventId,OnRefreshResourceBar);
    }

    void RefreshUI()
    {
        if (mResourceData != null)
        {
            // Every value except None shows the back button.
            CloseBtnObj.SetActive(mResourceData.BackEnum != ResourceBarBackEnum.None);
            GoldContent.SetActive(mResourceData.HasGold);
            StarContent.SetActive(mResourceData.HasStar);

            if (mResourceData.HasGold)
            {
                GoldContent.SetActive(true);
                // The values are read from game logic on each refresh, not taken from the data
                // object.
                GoldText.text = GameSlash.Logic.Common.Gold.ToString();
            }

            if (mResourceData.HasStar)
            {
                StarContent.SetActive(true);
                StarText.text = GameSlash.Logic.Level.GetAllLevelStars().ToString();
            }
        }
    }

    public void ShowResourcebar(object userData)
    {
        // userData must be a ResourceBarData or null. Null leaves the bar active with nothing
        // refreshed.
        mResourceData = (ResourceBarData)userData;
        this.gameObject.SetActive(true);
        RefreshUI();
    }

    public void HideResourcebar()
    {
        this.gameObject.SetActive(false);
    }

    private void OnRefreshResourceBar(object sender, GameFramework.Event.GameEventArgs e)
    {
        RefreshUI();
    }

    public void OnCloseBtnClick()
    {
        // None and any unlisted value do nothing. Pop needs the data's Manager.
        switch (mResourceData.BackEnum)
        {
            case ResourceBarBackEnum.Pop:
                mResourceData.Manager.Pop();
                break;
            case ResourceBarBackEnum.Login:
                GameEntry.Event.Fire(this,new GameChangeToLogin());
                break;
            case ResourceBarBackEnum.Main:
                GameEntry.Event.Fire(this,new LoadingToGameEvent());
                break;
        }
    }
}
