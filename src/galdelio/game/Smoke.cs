/*
 * A single smoke sprite that fades and grows in, wobbles its scale while idle, then fades and
 * shrinks out and destroys its own game object. load must run first: it loads the sprite, takes a
 * sorting order from a shared list when none was set, and hides the renderer.
 * start_appear_animation stays in its idle loop until start_disappear_animation sets
 * m_disappeared. While both coroutines run, the disappear one drives alpha and m_disappearScale,
 * and the idle loop multiplies that scale into each frame's size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace galdelio.game
{
    // 煙
    public class Smoke : galdelio.common.SpriteHolder
    {
        [SerializeField]
        float m_initialAlpha;

        [SerializeField]
        float m_appearDuration      = 0.2f;
        [SerializeField]
        float m_disappearDuration   = 0.8f;
        [SerializeField]
        float m_targetAlpha         = 1.0f;

        [SerializeField]
        float m_initialScale        = 0.4f;
        [SerializeField]
        float m_targetScale         = 1.0f;

        [SerializeField]
        float m_scaleWobblingSpeed  = 16.0f; // スケール揺れ速度
        [SerializeField]
        float m_scaleWobblingAmp    = 0.02f; // スケール揺れ幅

        [SerializeField]
        float m_disappearScaleTarget = 0.6f; // 消失時になるスケール

        float m_disappearScale = 1f;

        bool m_disappeared; // 消失済みか


        /// <summary>
        /// 読み込み
        /// </summary>
        public void load( List<int> orders)
        {
            // スプライト読み込み
            load_sprite_from_resources(galdelio.common.RoomObjectBase.RES_FX, "fx_smoke");

            // 描画順度（個別に指定されていなかった場合は乱数で割り振る）
            if ( this.spriteRenderer.sortingOrder == 0) {
                // Takes the first entry of the caller's list and removes it, so smokes loaded from
                // the same list get distinct orders; the list must still hold an entry at this
                // point.
                this.spriteRenderer.sortingOrder = orders[0];
                orders.RemoveAt(0);
            }

            // たとえ親をデアクティベートにしても、子が表示されないだけで
            // 見えなくなるにはレンダラー自体を削らないといけないので
            // ここで見えなくしておく
            this.spriteRenderer.enabled = false;
        }
        
        /// <summary>
        /// 出現アニメーションを開始
        /// </summary>
        public IEnumerator start_appear_animation()
        {
            // Resets the shared state so a smoke can appear again after an earlier disappear has
            // changed these fields.
            m_disappearScale = 1f;
            m_disappeared = false;

            // 出現開始
            this.spriteRenderer.enabled = true;

            float elapsed = 0;
            // 出現アニメーション
            while ( elapsed <= m_appearDuration) {
                // With m_appearDuration 0.2 and elapsed 0.1, t is 0.5, so the scale is 0.7 with
                // the default 0.4 and 1.0.
                float t = elapsed / m_appearDuration;
                set_alpha(valtedor.ValteDorUtil.lerp(m_initialAlpha, m_targetAlpha, t));
                set_scale(valtedor.ValteDorUtil.lerp(m_initialScale, m_targetScale, t));
                elapsed += Time.deltaTime;
                yield return null;
            }
            set_alpha(m_targetAlpha);

            // 待機状態入り
            elapsed -= m_appearDuration;
            while ( !m_disappeared)
            {
                // 拡縮
                set_scale((Mathf.Cos(elapsed * m_scaleWobblingSpeed) * m_scaleWobblingAmp + m_targetScale) * m_disappearScale);
                elapsed += Time.deltaTime;
                yield return null;
            }
        }
        
        /// <summary>
        /// 消失アニメーションを開始
        /// </summary>
        public IEnumerator start_disappear_animation()
        {
            float elapsed = 0;
            // 消失アニメーション
            while (elapsed <= m_disappearDuration) {
                float t = elapsed / m_disappearDuration;
                set_alpha(valtedor.ValteDorUtil.lerp(m_targetAlpha, 0.0f, t));
                // Not applied here; the idle loop of start_appear_animation reads it each frame,
                // so the shrink from 1 toward 0.6 shows only while that loop is still running.
                m_disappearScale = valtedor.ValteDorUtil.lerp(1f, m_disappearScaleTarget, t);
                elapsed += Time.deltaTime;
                yield return null;
            }
            set_alpha(0f);
            // Ends the idle loop of start_appear_animation before the object is destroyed.
            m_disappeared = true;
            destroy_game_object();
        }
    }

}
