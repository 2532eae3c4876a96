/*
 * Blinking prompt that asks for a tap. start loads the sprite and runs blink, which waits m_wait
 * seconds and then sets alpha each frame from a clipped sine. stop just raises a flag; the loop
 * then ends at the first frame where the clipped value is 0, clears the alpha and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;
using galdelio.game;

namespace galdelio.game
{
    // タップを促すプロンプト
    public class TapPrompt : galdelio.common.SpriteHolder
    {
        bool m_stop;
        
        /// 開始までの待機(秒)
        [SerializeField]
        float m_wait = 0.5f;

        /// 速さ
        [SerializeField]
        float m_speed = 6.0f;
        
        /// 大きさ
        [SerializeField]
        float m_scale = 4f;

        /// <summary>
        /// 開始
        /// </summary>
        public void start()
        {
            load_sprite_from_resources(galdelio.common.RoomObjectBase.RES_FX, "fx_tap_prompt");

            m_stop = false;
            StartCoroutine( blink());
        }

        /// <summary>
        /// 終了
        /// </summary>
        public void stop()
        {
            m_stop = true;
        }
        
        /// <summary>
        /// 点滅
        /// </summary>
        IEnumerator blink()
        { 
            set_alpha(0f);
            yield return new WaitForSeconds( m_wait);

            float elapsed = 0f;
            while ( true)
            {
                // sin × 4 clamped to 0..1 stays at full alpha for most of the positive half-wave
                // and at 0 for the whole negative half; with speed 6 one cycle takes about 1.05 s.
                float alpha = Mathf.Clamp( Mathf.Sin(elapsed * m_speed) * m_scale, 0f, 1f);

                // フェードアウトし切ったら終了
                if ( m_stop && alpha <= 0f) {
                    break;
                }

                set_alpha( alpha);
                
                elapsed += Time.deltaTime;
                yield return null;
            }
            
            set_alpha(0f);
            destroy_game_object();
        }
    }
}
