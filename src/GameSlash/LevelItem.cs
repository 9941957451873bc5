/*
 * Shows one level button in its correct state and forwards clicks to the parent LevelItemGroup.
 * Init chooses a state from progress: locked when the level is beyond the next playable one,
 * Battle when unlocked but never finished, FullStar at three or more stars, otherwise Default.
 * RefreshItem then swaps the icon sprite for that state, shows earned stars, and applies the
 * state's color, level number, lock marker and star panel. Clicks are ignored for locked levels
 * and further filtered by whether the phase is passed.
 */
using System.Collections.Generic;
using Game.GameFramework.Extensions.Resource;
using UnityEngine;
using SlashUIFramework;
using UnityEngine.UI;
using TMPro;
using I2.Loc;
using UniRx;

namespace GameSlash
{
    public class LevelItem : MonoBehaviour
    {
        private enum LevelState
        {
            Default,
            Lock,
            FullStar,
            Battle,
        }

        /// <summary>
        /// Sprite name per state; Default and Lock share a sprite and differ only by color, level
        /// text and the lock marker.
        /// </summary>
        private Dictionary<LevelState, string> LevelIconDict;

        [SerializeField] private Image IconImage;
        [SerializeField] private List<GameObject> starObjs;
        [SerializeField] private TextMeshProUGUI levelText;
        [SerializeField] private GameObject lockObj;
        [SerializeField] private GameObject backStarPanel;

        private DRLevels level;
        private DRShapes shapes;
        private LevelItemGroup levelItemGroup;
        private LevelState state;

        public LevelItem()
        {
            // Filled per instance here, so the lookup exists before Awake or Init runs.
            LevelIconDict = new Dictionary<LevelState, string>();
            LevelIconDict.Add(LevelState.Default, "B_Button_Rectangle");
            LevelIconDict.Add(LevelState.Battle, "B_KeyButton");
            LevelIconDict.Add(LevelState.Lock, "B_Button_Rectangle");
            LevelIconDict.Add(LevelState.FullStar, "B_Level_Top");
        }

        private void Awake()
        {
            // Found once from the parents; if none exists, OnLevelButtonClick does nothing.
            if (levelItemGroup == null)
            {
                levelItemGroup = transform.GetComponentInParent<LevelItemGroup>();
            }
        }

        /// <summary>
        /// Init can be called again on reuse; it recomputes the state from current progress each
        /// time.
        /// </summary>
        public void Init(DRLevels level)
        {
            this.level = level;
            // Lock is checked first, so a locked level never reads its saved data.
            if (IsLocked())
            {
                state = LevelState.Lock;
            }
            else
            {
                LevelData levelData = Logic.Level.GetLevelData(level.Id);
                // No saved data for an unlocked level means it has not been finished yet.
                if (levelData == null)
                {
                    state = LevelState.Battle;
                }
                else
                {
                    int star = levelData.maxStars;
                    // Example: maxStars 3 gives FullStar, maxStars 2 or less gives Default.
                    state = star > 2 ? LevelState.FullStar : LevelState.Default;
                }
            }

            RefreshItem();
        }


        private void RefreshItem()
        {
            // The sprite comes from the GeneralUI atlas by the state's name in LevelIconDict.
            Sprite iconSprite = GameAtalasResource.Instance.GetSprite("GeneralUI", LevelIconDict[state]);
            SetIcon(iconSprite);
            SetLevelStars();
            switch (state)
            {
                case LevelState.Default:
                    SetDefaultState();
                    break;
                case LevelState.Battle:
                    SetBattleState();
                    break;
                case LevelState.Lock:
                    SetLockState();
                    break;
                case LevelState.FullStar:
                    SetFullStarState();
                    break;
                default:
                    // Reached only by a LevelState value with no case above.
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        private void ShowFinal()
        {
            if (IsFinalLevel())
            {
            }
        }

        private void SetDefaultState()
        {
            SetImageColor(IconImage, GetFullAlphaColor());
            SetLevelText(level.Id, true);
            SetLockObjActive(false);
            SetBackStarPanelActive(true);
        }

        private void SetLockState()
        {
            // Grey at half alpha dims locked buttons.
            SetImageColor(IconImage, GethalfAlphaColor());
            SetLevelText(level.Id, false);
            SetLockObjActive(true);
            SetBackStarPanelActive(false);
        }

        private void SetBattleState()
        {
            SetImageColor(IconImage, GetDefaultIconColor());
            SetLevelText(level.Id, true);
            SetLockObjActive(false);
            SetBackStarPanelActive(true);
        }

        private void SetFullStarState()
        {
            SetImageColor(IconImage, GetFullStarColor());
            SetLevelText(level.Id, true);
            SetLockObjActive(false);
            SetBackStarPanelActive(true);
        }

        private Color GetDefaultIconColor()
        {
            Color col = Color.white;
            col.a = 1;
            return col;
        }

        private Color GetFullStarColor()
        {
            Color col = Color.white;
            // Alpha 150/255, about 0.59, softens the icon of fully starred levels.
            col.a = 150f / 255f;
            return col;
        }

        private Color GetFullAlphaColor()
        {
            // Three-argument Color leaves alpha at 1, so this is opaque grey.
            return new Color(200f / 255f, 200f / 255f, 200f / 255f);
        }

        private Color GethalfAlphaColor()
        {
            return new Color(200f / 255f, 200f / 255f, 200f / 255f, 0.5f);
        }

        private void SetLockObjActive(bool active)
        {
            if (lockObj != null)
            {
                lockObj.SetActive(active);
            }
        }

        private void SetBackStarPanelActive(bool active)
        {
            backStarPanel.SetActive(active);
        }

        private void SetIcon(Sprite sp)
        {
            IconImage.sprite = sp;
        }

        private void SetImageColor(Image img, Color color)
        {
            img.color = color;
        }

        private void SetLevelText(int levelId, bool active)
        {
            levelText.gameObject.SetActive(active);
            if (active)
            {
                // Pads single digits: Id 7 shows "07", Id 12 shows "12".
                if (level.Id < 10)
                {
                    levelText.text = string.Format("0{0}", level.Id);
                }
                else
                {
                    levelText.text = level.Id.ToString();
                }
            }
        }

        private bool IsLocked()
        {
            int maxId = Logic.Level.GetMaxId();
            // Example: with GetMaxId 5, level 6 is playable and level 7 is locked.
            if (level.Id > maxId + 1)
            {
                return true;
            }

            return false;
        }

        private bool IsPassPhase()
        {
            return Logic.Common.IsPassPhase(level.Phase);
        }

        public bool IsFinalLevel()
        {
            return level.Id == Logic.Level.GetPhaseMaxLevel(level.Phase);
        }

        private void SetLevelStars()
        {
            var levelData = Logic.Level.GetLevelData(level.Id);
            int star = 0;
            if (levelData == null)
            {
                star = 0;
            }
            else
            {
                star = levelData.maxStars;
            }

            for (int i = 0; i < starObjs.Count; i++)
            {
                // Shows the first star objects in order; with 2 stars indices 0 and 1 are active
                // and the rest hidden.
                if (star - 1 >= i)
                {
                    starObjs[i].SetActive(true);
                }
                else
                {
                    starObjs[i].SetActive(false);
                }
            }
        }

        public void OnLevelButtonClick()
        {
            if (state == LevelState.Lock)
            {
                return;
            }

            if (levelItemGroup != null)
            {
                // In a passed phase any unlocked level is clickable; otherwise only the phase's
                // first level is.
                if (IsPassPhase())
                {
                    levelItemGroup.OnLevelItemClick(level);
                }
                else
                {
                    if (Logic.Level.GetPhaseMinLevel(level.Phase) == level.Id) //解锁了phase
                    {
                        levelItemGroup.OnLevelItemClick(level);
                    }
                }
            }
        }
    }
}
