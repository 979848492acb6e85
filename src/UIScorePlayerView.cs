/*
 * Fills one leaderboard row with rank, face texture, name and score, styling it either as the
 * player's own row or as a C1 or C2 row with the colours set in the Inspector.
 */
using UnityEngine;

public class UIScorePlayerView : MonoBehaviour {
    [Header("***** Background *****")]
    public Color c1bg;
    public Color c2bg;
    [Header("***** Shadows *****")]
    public Color shadowMe;
    public Color shadowOther;
    [Header("***** Rank *****")]
    public Color rankMeColor;
    public Color rankOtherColor;
    [Header("***** Name *****")]
    public Color nameMeColor;
    public Color nameOtherColor;
    [Header("***** GK Name *****")]
    public Color gkNameColorMe;
    public Color gkNameColorOther;
    [Header("***** Score *****")]
    public Color scoreColorMe;
    public Color scoreColorOther;

    [Space(10)]
    public UISprite spriteBG = null;
    public UILabel labelRank = null;
    public UITexture textureFace = null;
    public UILabel labelName = null;
    public UILabel labelScore = null;

    /// <summary>
    /// ME selects the own-row style; C1 and C2 choose between the c1bg and c2bg backgrounds.
    /// </summary>
    public enum BG_TYPE
    {
        ME = 0,
        C1 = 1,
        C2 = 2
    }


    /// <summary>
    /// Styling depends on bg, while the four content values are written the same way for every row.
    /// </summary>
    public void Fill(string rank, Texture face, string name, string score, BG_TYPE bg, string gkSprtieName = "", string gkName = "1. Matsuda Guirako") {
        if (bg == BG_TYPE.ME) {
            // The own row uses a fixed grey on a plain 1x1 sprite instead of a colour field, with
            // shadows on rank, name and score.
            spriteBG.color = Color.gray;
            spriteBG.spriteName = "1x1blank";

            labelRank.color = rankMeColor;
            labelRank.effectStyle = UILabel.Effect.Shadow;
            labelRank.effectColor = shadowMe;

            labelName.color = nameMeColor;
            labelName.effectStyle = UILabel.Effect.Shadow;
            labelName.effectColor = shadowMe;

            labelScore.effectStyle = UILabel.Effect.Shadow;
            labelScore.effectColor = shadowMe;
            labelScore.color = scoreColorMe;
        } else
        if ((bg == BG_TYPE.C1) || (bg == BG_TYPE.C2)) {
            spriteBG.spriteName = "1x1blank";
            spriteBG.color = ((bg == BG_TYPE.C1) ? c1bg : c2bg);
            labelRank.effectStyle = UILabel.Effect.Shadow;
            labelRank.effectColor = shadowOther;
            labelRank.color = rankOtherColor;
            labelScore.effectStyle = UILabel.Effect.Shadow;
            labelScore.effectColor = shadowOther;
            labelScore.color = scoreColorOther;
            labelName.color = nameOtherColor;
            // Other rows switch the name shadow off explicitly, since a reused row styled as ME
            // would still carry it.
            labelName.effectStyle = UILabel.Effect.None;
        }
        
        
        labelRank.text = rank;
        this.textureFace.mainTexture = face;
        this.labelName.text = name;
        this.labelScore.text = score;
    }
}
