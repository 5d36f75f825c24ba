// Stand-in for DOTween's DOTweenAnimation component: records whether its tween plays or was killed; nothing
// is animated.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public bool isPlaying { get; private set; }
        public bool isKilled { get; private set; }

        // A killed tween is gone: playing it again does nothing.
        public void DOPlay()
        {
            if (!isKilled) isPlaying = true;
        }

        public void DOKill()
        {
            isPlaying = false;
            isKilled = true;
        }
    }
}
