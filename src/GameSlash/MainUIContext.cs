/*
 * Pairs the main UI name constant with the standard UI form format.
 */
using static GameSlash.Logic;
using SlashUIFramework;
using UnityEngine;

namespace GameSlash
{
    public class MainUIContext : UIContext
    {
        public MainUIContext() : base(UINameConst.MainUI, UIFormat.UI_Form)
        {
        }
    }
}
