/*
 * On start, plays the Animator state named "anim" from a random normalized time in the range
 * m_rangeMin to m_rangeMax, so copies of the same object fall out of step.
 */
using UnityEngine;

namespace valretra
{
    /// <summary>
    /// 初期状態のアニメーションを特定の範囲内にランダマイズさせる。
    /// 同じ構成のオブジェクトを並列処理させた時に、うまい具合に動いてくれないときの暫定処置くらいにしか使えない。
    /// </summary>
    public class FkAnimOffset : MonoBehaviour
    {
        [SerializeField]
        float m_rangeMin;
        [SerializeField]
        float m_rangeMax = 1;

        void Start()
        {
            Animator animator = GetComponent<Animator>();
            if (animator != null)
            {
                // Layer -1 lets the Animator pick the layer that holds the state.
                animator.Play("anim", -1, UnityEngine.Random.Range(m_rangeMin, m_rangeMax));
            }
        }
    }
}
