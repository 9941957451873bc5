/*
 * Pairs the review reward UI name with the message form format.
 */
using static GameSlash.Logic;
using SlashUIFramework;
using UnityEngine;

public class RewardReviewUIContext : UIContext
{
    public RewardReviewUIContext() : base(GameSlash.UINameConst.ReviewRewardUI,UIFormat.UI_Message)
    {

    }
}
