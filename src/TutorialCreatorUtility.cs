/*
 * Builds and starts the scripted tutorial for a small set of levels. The level overload runs only
 * when the level's tutorial has not been passed. For level IDs 1, 6, 11, 16, 26, 31 and 51 it
 * fills an ordered list of TutorialInfo steps, each a type plus a string parameter dictionary. It
 * stores that list with a starting index on the game context's tutorial component, then starts the
 * first step or steps. The step overload creates a step entity for one TutorialInfo and acts on
 * its type through the game service, and TutorialNextSystem calls it again for each later step.
 * The tutorial component must be set before any step starts, because a step with saveDone reads
 * its level ID.
 */
using static GameSlash.Logic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public static class TutorialCreatorUtility
{
    /// <summary>
    /// Any other level ID, or a level already passed, leaves the tutorial component and entities
    /// untouched.
    /// </summary>
    public static void CreateTutorial(Contexts contexts, IGameService gameService, GameSlash.LevelSharpData data)
    {
        bool pass = gameService.HasPassTutorial(data.Id);
        List<TutorialInfo> lists = new List<TutorialInfo>();
        // Level 1 has four steps: a full-screen UI panel, a slash guide along y = -2.5, a mask
        // that is clicked, and a second slash guide along y = 2.5.
        if (data.Id == 1 && !pass)
        {
            //第一关
            Dictionary<string, string> param = new Dictionary<string, string>();
            param = new Dictionary<string, string>();
            // Values are stored as strings and read back through TutorialInfo getters such as
            // GetIntParam and GetBoolParam.
            param.Add("show", "1");
            param.Add("type", "1");
            param.Add("node", "Tutorial/UITutorial_1");
            lists.Add(new TutorialInfo(TutorialType.UIFULLMASK, param));

            param = new Dictionary<string, string>();
            // The guide runs from (-4, -2.5) to (4, -2.5). Its textOffsetY is -500, while the
            // guide along y = 2.5 later uses +500.
            param.Add("fromX", "-4");
            param.Add("fromY", "-2.5");
            param.Add("toX", "4");
            param.Add("toY", "-2.5");
            param.Add("speed", "0.08");
            param.Add("tolerance", "1");
            param.Add("text", "Guide_L1S1");
            param.Add("textOffsetX", "0");
            param.Add("textOffsetY", "-500");
            // The event entry records which TutorialOperation this step is tied to.
            param.Add("event", TutorialOperation.SLASH);
            lists.Add(new TutorialInfo(TutorialType.HAND, param));
            

            param = new Dictionary<string, string>();
            param.Add("show", "1");
            param.Add("type", "1");
            param.Add("node", "Tutorial/UIFullMask");
            param.Add("event", TutorialOperation.CLICKFULLMASK);
            lists.Add(new TutorialInfo(TutorialType.UIMASK, param));

            param = new Dictionary<string, string>();
            param.Add("fromX", "-4");
            param.Add("fromY", "2.5");
            param.Add("toX", "4");
            param.Add("toY", "2.5");
            param.Add("speed", "0.08");
            param.Add("tolerance", "1");
            param.Add("text", "Guide_L1S1");
            param.Add("textOffsetX", "0");
            param.Add("textOffsetY", "500");
            param.Add("event", TutorialOperation.SLASH);
            lists.Add(new TutorialInfo(TutorialType.HAND, param));

            //置显
            contexts.game.ReplaceTutorial(data.Id, 1, lists);

            // This order matters: the tutorial component was set just above, so a step with
            // saveDone can already read its level ID.
            CreateTutorial(lists[0], 0);
            CreateTutorial(lists[1], 1);
        }
        //第6关
        else if(data.Id == 6 && !pass)
        {
            //0
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("fromX", "-4");
            param.Add("fromY", "2.5");
            param.Add("toX", "4");
            param.Add("toY", "2.5");
            param.Add("speed", "0.08");
            // The tolerance here (0.8) is tighter than on level 1 (1).
            param.Add("tolerance", "0.8");
            param.Add("event", TutorialOperation.SLASH);
            lists.Add(new TutorialInfo(TutorialType.HAND, param));

            //1
            param = new Dictionary<string, string>();
            param.Add("itemID", "1");
            param.Add("event", TutorialOperation.SHOWITEM);
            lists.Add(new TutorialInfo(TutorialType.DROPITEM, param));

            //2
            param = new Dictionary<string, string>();
            param.Add("show", "1");
            param.Add("type", "3");
            param.Add("node", "Tutorial/UIMask");
            param.Add("width", "202");
            param.Add("height", "202");
            param.Add("showHands", "true");
            param.Add("handsOffsetX", "0");
            param.Add("handsOffsetY", "-80");
            param.Add("text", "Guide_L6S2");
            param.Add("textColor", "#FFFFFFFF");
            param.Add("textOffsetX", "0");
            param.Add("textOffsetY", "500");
            param.Add("event", TutorialOperation.CLICKDROPITEM);
            lists.Add(new TutorialInfo(TutorialType.UIMASK, param));

            //3
            param = new Dictionary<string, string>();
            param.Add("show", "1");
            param.Add("type", "1");
            param.Add("node", "Tutorial/UITutorial_2");
            param.Add("text", "Guide_L6S3");
            param.Add("textColor", "#FFFFFFFF");
            param.Add("textOffsetX", "0");
            param.Add("textOffsetY", "280");
            param.Add("event", TutorialOperation.CLICK);
            lists.Add(new TutorialInfo(TutorialType.UIFULLMASK, param));

            //置显
            contexts.game.ReplaceTutorial(data.Id, 0, lists);

            CreateTutorial(lists[0], 0);
        }
        //第11关
        else if (data.Id == 11 && !pass)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();

            param = new Dictionary<string, string>();
            param.Add("text", "NewGuide_LV21_Obstacle");
            param.Add("textOffsetX", "0");
            param.Add("textOffsetY", "680");
            param.Add("event", TutorialOperation.LEVELCOMPLETE);
            lists.Add(new TutorialInfo(TutorialType.NONE, param));

            //置显
            contexts.game.ReplaceTutorial(data.Id, 0, lists);

            CreateTutorial(lists[0], 0);
        }
        //第16关
        else if (data.Id == 16 && !pass)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();

            //0
            param = new Dictionary<string, string>();
            param.Add("fromX", "-4");
            param.Add("fromY", "2.5");
            param.Add("toX", "4");
            param.Add("toY", "2.5");
            param.Add("speed", "0.08");
            param.Add("tolerance", "0.8");
            param.Add("event", TutorialOperation.SLASH);
            lists.Add(new TutorialInfo(TutorialType.HAND, param));

            //1
            param = new Dictionary<string, string>();
            param.Add("itemID", "3");
            param.Add("event", TutorialOperation.SHOWITEM);
            lists.Add(new TutorialInfo(TutorialType.DROPITEM, param));

            //2
            param = new Dictionary<string, string>();
            param.Add("show", "1");
            param.Add("type", "3");
            param.Add("node", "Tutorial/UIMask");
            param.Add("width", "202");
            param.Add("height", "202");
            param.Add("showHands", "true");
            param.Add("handsOffsetX", "0");
            param.Add("handsOffsetY", "-80");
            param.Add("text", "Guide_L16S2");
            param.Add("textColor", "#FFFFFFFF");
            param.Add("textOffsetX", "0");
            param.Add("textOffsetY", "500");
            param.Add("pauseItemCD", "3");
            param.Add("event", TutorialOperation.CLICKDROPITEM);
            lists.Add(new TutorialInfo(TutorialType.UIMASK, param));

            //3
            param = new Dictionary<string, string>();
            param.Add("show", "1");
            param.Add("type", "1");
            param.Add("node", "Tutorial/UITutorial_2");
            param.Add("text", "Guide_L16S3");
            param.Add("textColor", "#FFFFFFFF");
            param.Add("textOffsetX", "0");
            param.Add("textOffsetY", "280");
            param.Add("pauseItemCD", "3");
            param.Add("event", TutorialOperation.CLICK);
            lists.Add(new TutorialInfo(TutorialType.UIFULLMASK, param));

            //4
            param = new Dictionary<string, string>();
            param.Add("fromX", "-4");
            param.Add("fromY", "0.5");
            param.Add("toX", "4");
            param.Add("toY", "0.5");
            param.Add("speed", "0.08");
            param.Add("tolerance", "0.8");
            param.Add("pauseItemCD", "3");
            param.Add("event", TutorialOperation.SLASH);
            lists.Add(new TutorialInfo(TutorialType.HAND, param));

            //置显
            contexts.game.ReplaceTutorial(data.Id, 0, lists);

            CreateTutorial(lists[0], 0);
        }
        //第26关
        else if (data.Id == 26 && !pass)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();

            //0
            param = new Dictionary<string, string>();
            param.Add("fromX", "-6.4");
            param.Add("fromY", "0");
            param.Add("toX", "0");
            param.Add("toY", "0");
            param.Add("text", "Guide_L26S1");
            param.Add("textOffsetX", "0");
            param.Add("textOffsetY", "600");
            param.Add("event", TutorialOperation.SLASH);
            lists.Add(new TutorialInfo(TutorialType.REDLINE, param));

            //置显
            contexts.game.ReplaceTutorial(data.Id, 0, lists);

            CreateTutorial(lists[0], 0);
        }
        //第31关
        else if (data.Id == 31 && !pass)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();

            //0
            param = new Dictionary<string, string>();
            param.Add("fromX", "-2.5");
            param.Add("fromY", "4");
            param.Add("toX", "2.5");
            param.Add("toY", "4");
            param.Add("speed", "0.08");
            param.Add("tolerance", "0.5");
            param.Add("text", "Guide_L31S1");
            param.Add("textOffsetX", "0");
            param.Add("textOffsetY", "650");
            param.Add("event", TutorialOperation.SLASH);
            lists.Add(new TutorialInfo(TutorialType.HAND, param));

            //置显
            contexts.game.ReplaceTutorial(data.Id, 0, lists);

            CreateTutorial(lists[0], 0);
        }
        //第51关
        else if (data.Id == 51 && !pass)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();

            //0
            param = new Dictionary<string, string>();
            param.Add("fromX", "-4");
            param.Add("fromY", "2.5");
            param.Add("toX", "4");
            param.Add("toY", "2.5");
            param.Add("speed", "0.08");
            param.Add("tolerance", "0.8");
            param.Add("event", TutorialOperation.SLASH);
            lists.Add(new TutorialInfo(TutorialType.HAND, param));

            //1
            param = new Dictionary<string, string>();
            param.Add("itemID", "7");
            param.Add("event", TutorialOperation.SHOWITEM);
            lists.Add(new TutorialInfo(TutorialType.DROPITEM, param));

            //2
            param = new Dictionary<string, string>();
            param.Add("show", "1");
            param.Add("type", "3");
            param.Add("node", "Tutorial/UIMask");
            param.Add("width", "202");
            param.Add("height", "202");
            param.Add("showHands", "true");
            param.Add("handsOffsetX", "0");
            param.Add("handsOffsetY", "-80");
            param.Add("text", "Guide_L51S2");
            param.Add("textColor", "#FFFFFFFF");
            param.Add("textOffsetX", "0");
            param.Add("textOffsetY", "500");
            param.Add("event", TutorialOperation.CLICKDROPITEM);
            lists.Add(new TutorialInfo(TutorialType.UIMASK, param));

            //3
            param = new Dictionary<string, string>();
            param.Add("show", "1");
            param.Add("type", "1");
            param.Add("node", "Tutorial/UITutorial_2");
            param.Add("text", "Guide_L51S3");
            param.Add("textColor", "#FFFFFFFF");
            param.Add("textOffsetX", "0");
            param.Add("textOffsetY", "280");
            param.Add("event", TutorialOperation.CLICK);
            lists.Add(new TutorialInfo(TutorialType.UIFULLMASK, param));

            //4
            param = new Dictionary<string, string>();
            param.Add("fromX", "-4");
            param.Add("fromY", "-2.0");
            param.Add("toX", "4");
            param.Add("toY", "-2.0");
            param.Add("speed", "0.08");
            param.Add("tolerance", "0.8");
            param.Add("event", TutorialOperation.SLASH);
            lists.Add(new TutorialInfo(TutorialType.HAND, param));

            //置显
            contexts.game.ReplaceTutorial(data.Id, 0, lists);

            CreateTutorial(lists[0], 0);
        }
    }

    /// <summary>
    /// Starts one step. It first hides the tutorial text and logs the index, then creates a step
    /// entity that carries info. HAND and REDLINE keep their entity and return, and DELAYTIME
    /// returns with a frame count. Every other type reaches the end, where its entity is marked
    /// destroyed at once, so those steps act only through their service calls. The optional param
    /// is merged into the step only for mask types.
    /// </summary>
    public static void CreateTutorial(TutorialInfo info, int index, Dictionary<string, string> param = null)
    {
        Services.Singleton.GameService.HideTutorialText(info);
        Services.Singleton.GameService.LogTutorialEvent(index);
        // saveDone marks the level passed as soon as this step starts, before the tutorial ends.
        // It reads the level ID from the tutorial component, which must already exist.
        if (info.HasParam("saveDone") && info.GetBoolParam("saveDone"))
        {
            Services.Singleton.GameService.PassTutorial(Contexts.sharedInstance.game.tutorial.LevelID);
        }

        GameEntity tutorial = Contexts.sharedInstance.game.CreateEntity();
        tutorial.AddTutorialStep(info);
        //划线
        if (info.type == TutorialType.HAND)
        {
            // The entity stays alive with the hand prefab asset until TutorialNextSystem clears
            // all step entities at the end of the tutorial.
            tutorial.AddAsset(BattleConst.Prefeb_TutorialHand);
            Services.Singleton.GameService.ShowTutorialMask(info);
            return;
        }
        //红线
        else if (info.type == TutorialType.REDLINE)
        {
            tutorial.AddAsset(BattleConst.Prefeb_TutorialRedLineHand);
            Services.Singleton.GameService.ShowTutorialMask(info);
            return;
        }
        //显示ui蒙版
        else if (info.type == TutorialType.UIMASK || info.type == TutorialType.UIFULLMASK)
        {
            if(param != null)
            {
                // Merges in extra entries, such as those carried by a TutorialNext entity. Union
                // drops only pairs that match in both key and value; a key present on both sides
                // with different values makes ToDictionary throw ArgumentException.
                info.param = info.param.Union(param).ToDictionary(k => k.Key, v => v.Value);
            }
            
            Services.Singleton.GameService.ShowTutorialMask(info);
        }
        //显示商店购买
        else if (info.type == TutorialType.SHOWBUYITEM)
        {
            Services.Singleton.GameService.ShowTutorialBuyItem(info);
        }
        //延迟时间
        else if (info.type == TutorialType.DELAYTIME)
        {
            // The entity is kept and given a frame count from the time entry instead of being
            // destroyed at the end.
            tutorial.AddDestroyFrame(info.GetIntParam("time"));
            return;
        }
        //暂停游戏
        else if (info.type == TutorialType.PAUSE)
        {
            // The type is overwritten on the shared info object, so the stored list entry reads as
            // UIFULLMASK from then on. The mask is shown before the game is paused.
            info.type = TutorialType.UIFULLMASK;
            Services.Singleton.GameService.ShowTutorialMask(info);
            Services.Singleton.GameService.PauseGame();
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.GAMESTATE, null);
        }
        //恢复游戏
        else if (info.type == TutorialType.RESUME)
        {
            Services.Singleton.GameService.ResumeGame();
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.GAMESTATE, null);
        }
        //禁用飞镖移动
        else if (info.type == TutorialType.DARTREMOVEMOVE)
        {
            var game = Contexts.sharedInstance.game;
            // Stops free movement only for darts that exist now; darts created later still get
            // isDartMove set to true in CreateStandardDart.
            var darts = game.GetGroup(GameMatcher.DartInfo).GetEntities();
            for(int i = 0; i < darts.Length; i++)
            {
                darts[i].isDartMove = false;
            }
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.DARTREMOVEMOVE, null);
        }
        //暂停输入
        else if (info.type == TutorialType.PAUSEINPUT)
        {
            // Pausing and resuming input run the same steps here: a full mask and an INPUTSTATE
            // event. This code sets no input flag itself.
            info.type = TutorialType.UIFULLMASK;
            Services.Singleton.GameService.ShowTutorialMask(info);
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.INPUTSTATE, null);
        }
        //恢复输入
        else if (info.type == TutorialType.RESUMEINPUT)
        {
            info.type = TutorialType.UIFULLMASK;
            Services.Singleton.GameService.ShowTutorialMask(info);
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.INPUTSTATE, null);
        } 
        else if (info.type == TutorialType.NONE)
        {
            // NONE only shows the mask or text, with no other action.
            Services.Singleton.GameService.ShowTutorialMask(info);
        }
        //禁用道具
        else if (info.type == TutorialType.DISENABLESKILL)
        {
            // The item ID is read from the itemID entry of the step.
            Services.Singleton.GameService.DoItemEnableStatus(info.GetIntParam("itemID"), false);
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.NORMAL, null);
        }
        //启用道具
        else if (info.type == TutorialType.ENABLESKILL)
        {
            Services.Singleton.GameService.DoItemEnableStatus(info.GetIntParam("itemID"), true);
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.NORMAL, null);
        }
        // Reached only by types that did not return above, including any unlisted type, which just
        // gets an entity destroyed at once.
        tutorial.AddDestroyed(DestroyType.NormalDestroy);
    }
}
