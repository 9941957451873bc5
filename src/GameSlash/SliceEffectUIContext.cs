/*
 * Pairs the slice effect window's UI name with the message window format.
 */
using static GameSlash.Logic;
using SlashUIFramework;
using UnityEngine;

namespace GameSlash
{
    public class SliceEffectUIContext : UIContext
    {
        public SliceEffectUIContext() : base(UINameConst.SliceEffectUI, UIFormat.UI_Message)
        {

        }
    }
}
