// Stand-in for DOTween's shortcut extensions (Transform, Material, SpriteRenderer, TMP_Text) and its option namespaces.
using DG.Tweening.Core;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return ColorTween(() => target.color, c => target.color = c, endValue, duration, target);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return VectorTween(() => target.position, v => target.position = v, endValue, duration, target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return VectorTween(() => target.localScale, v => target.localScale = v, endValue, duration, target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        internal static TweenerCore<Vector3> VectorTween(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, Object target)
        {
            return new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped) { target = target };
        }

        internal static TweenerCore<Color> ColorTween(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration, Object target)
        {
            return new TweenerCore<Color>(getter, setter, endValue, duration, Color.LerpUnclamped) { target = target };
        }

        // Tweens only the alpha of a colour.
        internal static TweenerCore<float> FadeTween(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration, Object target)
        {
            return new TweenerCore<float>(() => getter().a, a =>
            {
                Color c = getter();
                c.a = a;
                setter(c);
            }, endValue, duration, DOTween.Lerp) { target = target };
        }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return ShortcutExtensions.ColorTween(() => target.color, c => target.color = c, endValue, duration, target);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return ShortcutExtensions.FadeTween(() => target.color, c => target.color = c, endValue, duration, target);
        }
    }

    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOColor(this TMP_Text target, Color endValue, float duration)
        {
            return ShortcutExtensions.ColorTween(() => target.color, c => target.color = c, endValue, duration, target);
        }
    }
}

// Namespaces the game imports without using anything from them.
namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// In DOTween this namespace holds the plug-in option types, such as VectorOptions and
    /// ColorOptions, that its three-parameter TweenerCore takes; here TweenerCore has one type
    /// parameter and the namespace has only this empty enum.
    /// </summary>
    internal enum Unused
    {
    }
}

namespace DG.DemiLib
{
    internal enum Unused
    {
    }
}
