/*
 * Carries one battle feedback line: its text, a top Color, a bottom Color and a font size, all set
 * by the constructor in that order and left public and writable.
 */
using GameFramework.Event;
using UnityEngine;

public class BattleFeedbackArgs : GameEventArgs
{
    public static readonly int EventId = typeof(BattleFeedbackArgs).GetHashCode();

    public string Text;
    public Color TopColor;
    public Color BottomColor;
    public int FontSize;

    public BattleFeedbackArgs(string text, Color topColor, Color bottomColor, int fontSize)
    {
        Text = text;
        TopColor = topColor;
        BottomColor = bottomColor;
        FontSize = fontSize;
    }

    public override void Clear()
    {
        
    }

    public override int Id
    {
        get { return EventId; }
    }
}
