/*
 * One running-cat effect. After its delay it loads its sprite, then each frame it moves by a
 * velocity that changes under constant acceleration, tilts along its path and grows. It destroys
 * itself once its world position leaves a fixed box.
 */
using System.Collections;
using valretra;
using galdelio.common;
using UnityEngine;

namespace galdelio.game {

  /// <summary>
  /// 走る猫
  /// 定義済み経路で直線的に進んで、視界外で消滅する
  /// </summary>
  public class RunningCat : SpriteHolder {

    [SerializeField]
    float m_emitDelay = 0;

    [SerializeField]
    float m_emitAngle = 0;

    [SerializeField]
    float m_emitMag = 0;

    [SerializeField]
    float m_acceleAngle = 0;

    [SerializeField]
    float m_acceleMag = 0;

    [SerializeField]
    float m_angleOffset = 0;

    [SerializeField]
    bool m_flipX = false;

    [SerializeField]
    bool m_flipY = false;

    //---------------------------

    public IEnumerator start_run() {
      yield return new WaitForSeconds( m_emitDelay );

      //自身の画像を生成
      load_sprite_from_resources( RES_FX, "fx_cat" );
      spriteRenderer.flipX = m_flipX;
      spriteRenderer.flipY = m_flipY;

      var velocity = calc_vector( m_emitMag, m_emitAngle );
      var accele = calc_vector( m_acceleMag, m_acceleAngle );

      float scale = 0.5f;
      while ( in_screen() ) {
        //パラメータ更新
        transform.localPosition += velocity * Time.deltaTime;
        // The vertical component is scaled by 0.2 before atan2, so the sprite tilts much less than
        // its true direction of travel.
        set_angle( Mathf.Atan2( velocity.y * 0.2f, velocity.x ) * Mathf.Rad2Deg + m_angleOffset );
        velocity += accele * Time.deltaTime;

        set_scale( scale );
        // Scale grows 5 per second from 0.5: after 0.3 seconds it is 2.
        scale += 5 * Time.deltaTime;

        yield return null;
      }

      destroy_game_object();
    }

    const float SCREEN_MIN_X = -2000;
    const float SCREEN_MIN_Y = -4000;
    const float SCREEN_MAX_X = 2000;
    const float SCREEN_MAX_Y = 4000;

    /// <summary>
    /// Tests world position, while movement is applied to local position.
    /// </summary>
    bool in_screen() {
      return
       FkUtil.in_range( transform.position.x, SCREEN_MIN_X, SCREEN_MAX_X ) &&
       FkUtil.in_range( transform.position.y, SCREEN_MIN_Y, SCREEN_MAX_Y );
    }
  }
}
