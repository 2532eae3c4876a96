/*
 * Manages groups of Smoke children, collected in Awake and then loaded one per frame. The groups
 * appear one after another at a fixed interval and fade out together. The emitter destroys itself
 * once no smoke is still active and enabled. start_load hands the smokes a shuffled list of
 * negative sorting orders, so overlapping puffs draw in random order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace galdelio.game
{
    // 煙エミッター
    public class SmokeEmitter : galdelio.common.RoomObjectBase
    {
        /// 煙のグループ
        [SerializeField]
        GameObject[] m_groups;
        
        /// 総煙数
        int m_totalSmokes;

        /// 煙オブジェクト
        Smoke[][] m_smokes;

        /// 煙グループ生成間隔(秒)
        [SerializeField]
        float m_smokeGroupInterval = 0.1f;
        

        /// <summary>
        /// Caches the smokes of each group and their total count, which start_load uses to size the
        /// order list.
        /// </summary>
        void Awake()
        {
            m_totalSmokes = 0;
            m_smokes = new Smoke[ m_groups.Length][];
            for(int i = 0; i < m_groups.Length; i++) {
                m_smokes[i] = find_smokes_in_group(m_groups[i]);
                m_totalSmokes += m_smokes[i].Length;
            }
        }

        /// グループ内の煙を列挙
        Smoke[] find_smokes_in_group(GameObject group)
        {
            // Passing true includes inactive children, so smokes are found before they are
            // switched on.
            return group.GetComponentsInChildren<Smoke>(true);
        }
        
        /// <summary>
        /// 煙エミッター読み込み開始
        /// </summary>
        public IEnumerator start_load()
        {
            // Enumerable.Range(-n, n) gives n distinct values from -n to -1; with 5 smokes that is
            // -5 to -1, one for each smoke and all below the default order 0.
            List<int> orders = new List<int>( Enumerable.Range(-m_totalSmokes, m_totalSmokes));
            valretra.FkUtil.random_shuffle(orders);

            foreach ( Smoke[] group in m_smokes) {
                foreach ( Smoke smoke in group) {
                    // load hides the renderer, so activating the object here does not make the
                    // smoke visible yet.
                    smoke.gameObject.SetActive(true);
                    smoke.load(orders);
                    
                    // Spreads the loading over frames, one smoke per frame.
                    yield return null;
                }
            }
        }
        
        /// <summary>
        /// 出現アニメーションを開始
        /// </summary>
        public IEnumerator start_appear_animation()
        {
            foreach ( Smoke[] group in m_smokes) {
                foreach ( Smoke smoke in group) {
                    // The smoke's coroutine runs on this emitter rather than on the smoke, so it
                    // depends on this object staying active.
                    StartCoroutine( smoke.start_appear_animation());
                }

                // グループ生成時間待機
                yield return new WaitForSeconds( m_smokeGroupInterval);
            }
        }

        /// <summary>
        /// 消失アニメーションを開始
        /// </summary>
        public IEnumerator start_disappear_animation()
        {
            foreach ( Smoke[] group in m_smokes) {
                foreach ( Smoke smoke in group) {
                    StartCoroutine( smoke.start_disappear_animation());
                }
            }

            yield return null;

            // すべての煙が消えるまで待機
            bool exists = true;
            // Polls every smoke once per frame; the inner and outer breaks stop at the first smoke
            // still active and enabled.
            while ( exists)
            {
                exists = false;
                foreach ( Smoke[] group in m_smokes) {
                    foreach ( Smoke smoke in group) {
                        // 煙が一つでも残っていれば、デアクティベートになるのを待つ
                        if ( smoke.isActiveAndEnabled) {
                            exists = true;
                            break;
                        }
                    }
                    if ( exists) {
                        break;
                    }
                }

                yield return null;
            }


            // すべての煙が消え終わったので破棄
            DestroyObject( gameObject);
        }
    }

}
