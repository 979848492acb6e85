/*
 * Slide-in card showing a friend's face and score. Initialize must run first: it records the
 * card's start position and a hidden position shifted right by the sprite width plus 25 units.
 * Show and Hide tween between those two positions and set an end time. Once Update sees that time
 * pass, OnTweenCompleted sets the visibility from the last action and clears the animating flag.
 */
using UnityEngine;

public class UIFriendSuperation : MonoBehaviour {

    // Propietats
    public UILabel m_lScore;
    public UITexture m_tFace;

    // Atributs privats
    private Vector3 m_v3OriginalPos;
    private Vector3 m_v3HiddenPos;
    private UISprite m_sWindow;
    private bool m_bVisible;
    /// <summary>
    /// Holds 's' for show or 'h' for hide, and decides which visibility OnTweenCompleted sets.
    /// </summary>
    private char action;
    private bool animating = false;
    private float timeEndAnim = -1.0f;

    public void OnTweenCompleted()
    {
        if (this.action == 's')
            this.m_bVisible = true;
        if (this.action == 'h')
            this.m_bVisible = false;
        this.animating = false;
        this.timeEndAnim = -1.0f;
    }

    void Update()
    {
        if (Time.time >= this.timeEndAnim)
        {
            this.OnTweenCompleted();
        }
    }

    public void Initialize()
    {
        this.animating = false;
        this.m_sWindow = this.gameObject.GetComponent<UISprite>();
        this.m_v3OriginalPos = this.m_sWindow.transform.localPosition;
        // For example, a sprite width of 200 gives an offset of 225.
        float offset = 20.0f + this.m_sWindow.width + 5;
        this.m_v3HiddenPos = this.m_v3OriginalPos + Vector3.right * offset; // Para ocultar displazamos a la derecha
        this.m_bVisible = false;
    }

    public void Show(float time)
    {
        this.action = 's';
        this.animating = true;
        // Ens desplacem en x
        TweenPosition.Begin(this.gameObject, time, this.m_v3OriginalPos);
        // Update compares Time.time against this value to complete the animation.
        this.timeEndAnim = Time.time + time;
    }

    public void Hide(float time)
    {
        this.action = 'h';
        this.animating = true;
        // Ens desplacem en x
        TweenPosition.Begin(this.gameObject, time, this.m_v3HiddenPos);
        this.timeEndAnim = Time.time + time;
    }

    public void SetData(int score, Texture2D tex)
    {
        this.m_lScore.text = LocaleManager.formatNumber(score);
        this.m_tFace.mainTexture = tex;
    }

    public void SetTexture(Texture2D tex)
    {
        this.m_tFace.mainTexture = tex;
    }

    public void SetScore(int score)
    {
        this.m_lScore.text = LocaleManager.formatNumber(score);
    }

    public bool GetVisible()
    {
        return this.m_bVisible;
    }

    public bool GetIsAnimating()
    {
        return this.animating;
    }
}
