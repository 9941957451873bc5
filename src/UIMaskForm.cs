/*
 * Declares an empty MonoBehaviour with no fields or behaviour of its own.
 */
using Coffee.UIExtensions;
using DG.Tweening;
using Game.GameFramework.Extensions.UI;
using GameSlash;
using SlashUIFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

public class UIMaskForm : MonoBehaviour
{
    
}
