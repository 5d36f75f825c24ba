// Stand-in for DOTween's DOTweenAnimation component: its tween can be played and killed; nothing is animated.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public void DOPlay()
        {
        }

        public void DOKill()
        {
        }
    }
}
