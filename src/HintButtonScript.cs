using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Sits on a portal arrow. AnimateScript finds the shown arrow by its alpha of exactly 1, so the
/// flash always ends fully visible.
/// </summary>
public class HintButtonScript : MonoBehaviour
{
    Sequence flashSeq;

    public void flashMe()
    {
        // The previous flash is killed first so two flashes never fight over the alpha.
        flashSeq.Kill();
        flashSeq = DOTween.Sequence();
        flashSeq.Append(GetComponent<Image>().DOFade(0f, 0.1f).SetEase(Ease.OutExpo)).Append(GetComponent<Image>().DOFade(1f, 0.1f).SetEase(Ease.OutExpo)).SetLoops(3);
    }

    /// <summary>
    /// A hidden arrow stops flashing, or the flash's end would show it again.
    /// </summary>
    public void stopFlash()
    {
        flashSeq.Kill();
    }
}
