/*
 * Fades four scrolling strips in and out at the screen's left and right edges. Start places the
 * strips using the main camera's visible width, caches their materials and hides everything.
 * ShowItemSlowEffect moves the state from Normal to Show, and HideItemSlowEffect moves it from
 * Show to Hide. Each frame, on unscaled time, Update fades the alpha and scrolls the texture
 * offsets, and one second into Hide it returns the state to Normal.
 */
using System;
using UnityEngine;

public class CreateBackGroundEffect : MonoBehaviour
{
    /// <summary>
    /// Vertical texture offset that accumulates while showing or hiding; it wraps back to 0 once it
    /// reaches 100.
    /// </summary>
    private float _TempParam = 0;
    public Transform _BackgroundItemSlow;
    public MeshRenderer _BackgroundItemSlowLeft1;
    public MeshRenderer _BackgroundItemSlowLeft2;
    public MeshRenderer _BackgroundItemSlowRight1;
    public MeshRenderer _BackgroundItemSlowRight2;

    private Material _MaterialLeft1;
    private Material _MaterialLeft2;
    private Material _MaterialRight1;
    private Material _MaterialRight2;

    private enum ShowState
    {
        Normal,
        Show,
        Hide
    }

    private ShowState state = ShowState.Normal;
    /// <summary>
    /// Seconds left of the one-second fade-in; HideTime plays the same role for the fade-out.
    /// </summary>
    private float ShowTime;
    private float HideTime;
    public float Speed;
    public float SpeedOffset;

    // Use this for initialization
    private void Start()
    {
        var cam = Camera.main;
        var height = cam.orthographicSize * 2;
        // Visible width derived from the orthographic height. For example, size 5 on a 16:9 screen
        // gives height 10 and width ≈ 17.78, so the outer strips sit at ±8.89 and the inner pair
        // at ±7.89.
        float width = height * Screen.width / Screen.height;

        // init
        _TempParam = 0;

        var halfWidth = width / 2;
        _BackgroundItemSlowLeft1.transform.SetLocalPositionX(-halfWidth);
        _BackgroundItemSlowLeft2.transform.SetLocalPositionX(-halfWidth + 1);
        _BackgroundItemSlowRight1.transform.SetLocalPositionX(halfWidth);
        _BackgroundItemSlowRight2.transform.SetLocalPositionX(halfWidth - 1);

        // init
        _MaterialLeft1 = _BackgroundItemSlowLeft1.material;
        _MaterialLeft2 = _BackgroundItemSlowLeft2.material;
        _MaterialRight1 = _BackgroundItemSlowRight1.material;
        _MaterialRight2 = _BackgroundItemSlowRight2.material;
        // Uses the cached materials, so it must come after they are assigned.
        ResetItemSlow();
    }

    // Update is called once per frame
    private void Update()
    {
        UpdateItemSlow();
    }

    private void UpdateItemSlow()
    {
        float deltaTime = Time.unscaledDeltaTime;
        if (state == ShowState.Normal) return;
        switch (state)
        {
            case ShowState.Show:
                ShowTime -= deltaTime;
                // Alpha rises from 0 to 0.5 over the second. Once ShowTime goes negative, the
                // color keeps its last value and only scrolling continues until a hide is
                // requested.
                if (ShowTime >= 0)
                {
                    var color = new Color(1, 1, 1, 0.5f * (1 - ShowTime));
                    _MaterialLeft1.color = color;
                    _MaterialLeft2.color = color;
                    _MaterialRight2.color = color;
                    _MaterialRight1.color = color;
                }

                _TempParam += deltaTime * Speed;
                break;
            case ShowState.Hide:
                HideTime -= deltaTime;
                if (HideTime <= 0)
                {
                    ResetItemSlow();
                    return;
                }

                // Scrolling speeds up while hiding: the factor 20 - 10 * HideTime grows from 10 to
                // 20 (for example, 15 at HideTime 0.5), while alpha falls from 0.5 to 0.
                _TempParam += deltaTime * Speed * (20 - 10 * HideTime);
                var tempColor = new Color(1, 1, 1, 0.5f * HideTime);
                _MaterialLeft1.color = tempColor;
                _MaterialLeft2.color = tempColor;
                _MaterialRight2.color = tempColor;
                _MaterialRight1.color = tempColor;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }


        if (_TempParam >= 100)
        {
            _TempParam = 0;
        }
        _MaterialLeft1.SetTextureOffset("_MainTex", new Vector2(0, _TempParam));
        // Left2 and Right1 scroll at SpeedOffset times the rate of the other two strips.
        _MaterialLeft2.SetTextureOffset("_MainTex", new Vector2(0, _TempParam * SpeedOffset));
        _MaterialRight2.SetTextureOffset("_MainTex", new Vector2(0, _TempParam));
        _MaterialRight1.SetTextureOffset("_MainTex", new Vector2(0, _TempParam * SpeedOffset));
    }

    private void ResetItemSlow()
    {
        state = ShowState.Normal;
        _BackgroundItemSlow.gameObject.SetActive(false);
        var color = new Color(1, 1, 1, 0);
        _MaterialLeft1.color = color;
        _MaterialLeft2.color = color;
        _MaterialRight2.color = color;
        _MaterialRight1.color = color;
    }

    public void ShowItemSlowEffect()
    {
        // Calls made during Show or Hide are ignored, so a fade-out in progress can't be
        // restarted.
        if (state != ShowState.Normal) return;
        ShowTime = 1;
        state = ShowState.Show;
        _BackgroundItemSlow.gameObject.SetActive(true);
    }

    public void HideItemSlowEffect()
    {
        if (state != ShowState.Show) return;
        HideTime = 1;
        state = ShowState.Hide;
    }
}
