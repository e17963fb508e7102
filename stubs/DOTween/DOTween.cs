// Stand-in for DOTween (DG.Tweening): Image.DOFade moves the colour's alpha to the end value over frames;
// OnComplete runs when the tween ends.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            Tweener tween = new Tweener();
            float start = target.color.a;
            float elapsed = 0;
            System.Action step = null;
            step = () =>
            {
                elapsed += Time.deltaTime;
                if (target == null)
                {
                    Engine.frameCallbacks.Remove(step);
                    return;
                }
                Color c = target.color;
                // The alpha moves linearly here, while DOTween's default ease is OutQuad.
                c.a = Mathf.Lerp(start, endValue, duration > 0 ? elapsed / duration : 1);
                target.color = c;
                if (elapsed >= duration - 1e-4f)
                {
                    Engine.frameCallbacks.Remove(step);
                    if (tween.onComplete != null)
                    {
                        tween.onComplete();
                    }
                }
            };
            Engine.frameCallbacks.Add(step);
            return tween;
        }
    }
}
