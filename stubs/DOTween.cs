// Replacement for the DOTween library's DOMoveY (DG.Tweening), written for the engine stand-in:
// the transform's y moves to endValue over duration seconds of the stand-in's frames.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.position.y, elapsed = 0;
            World.AddFrameTask(() =>
            {
                if (!target) return false;
                elapsed += Time.deltaTime;
                Vector3 p = target.position;
                p.y = elapsed >= duration ? endValue : Mathf.Lerp(start, endValue, elapsed / duration);
                target.position = p;
                return elapsed < duration;
            });
        }
    }
}
