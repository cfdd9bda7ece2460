using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Runs Clicky's face animation: the face pulses until killFace stops it.
/// </summary>
public class DotAnimationScript : MonoBehaviour
{
    public static DotAnimationScript Instance { get; private set; }

    Sequence faceSeq;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    public void playFace(Image face)
    {
        // Only one face animation runs at a time.
        faceSeq.Kill();
        faceSeq = DOTween.Sequence();
        faceSeq.Append(face.DOFade(0.5f, 0.5f).SetEase(Ease.OutExpo)).Append(face.DOFade(1f, 0.5f).SetEase(Ease.OutExpo)).SetLoops(-1);
    }

    public void killFace()
    {
        faceSeq.Kill();
    }
}
