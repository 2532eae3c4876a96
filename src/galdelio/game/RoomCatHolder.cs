/*
 * One spawn point in the room. spawn_cat stores a cat definition, loads a random pose sprite for
 * it and starts hidden. RoomCatSpawner.show_cats later reveals it, and a tap opens that cat's
 * detail through the parent spawner.
 */
using galdelio.common;
using galdelio.data;
using galdelio.sound;
using galdelio.ui;
using UnityEngine;
using UnityEngine.EventSystems;

namespace galdelio.game {
  /// <summary>
  /// 部屋の中で猫の画像を保持するだけ
  /// </summary>
  public class RoomCatHolder : SpriteHolder, IPointerClickHandler {
    CatGameObjDef m_catDef;

    [SerializeField]
    AudioClip m_clickSE = null;

    public void spawn_cat( CatGameObjDef cat ) {
      m_catDef = cat;

      load_sprite_from_resources( RES_ROOM_CAT, m_catDef.spriteDir + "/" + get_pause() );

      //アニメーションをループ再生、ループ開始位置をランダムにする（猫が止まるのを防止）
      var animator = spriteRenderer.GetComponent<Animator>();
      if ( animator != null ) {
        animator.Play( "anim", -1, Random.Range( 0, 1f ) );
      }

      //初期状態では非表示
      set_active( false );
    }

    public void set_active( bool active ) {
      // Collider and renderer toggle together, so a hidden cat can never be tapped.
      GetComponent<Collider2D>().enabled = active;
      spriteRenderer.enabled = active;
    }

    /// <summary>
    /// ポーズの種類を取得
    /// </summary>
    string get_pause() {
      return CatPauseInfoList.instance.get_pause_at_random( m_catDef.spriteDir );
    }

    public void OnPointerClick( PointerEventData eventData ) {
      // Taps do nothing while the scene's EventSystem is disabled, which main does during the
      // opening effects.
      if ( !FindObjectOfType<EventSystem>().enabled ) {
        return;
      }

      SoundManager.instance.play_se( m_clickSE );
      GetComponentInParent<RoomCatSpawner>().open_detail( m_catDef.key );
    }

    /// <summary>
    /// そのスポーンポイントに与えられた猫のキー値を返す
    /// </summary>
    public string get_cat_key() {
      // Throws if no cat was ever assigned, so callers check has_cat first.
      return m_catDef.key;
    }

    /// <summary>
    /// そのスポーンポイントに、何か猫が与えられているか？
    /// </summary>
    public bool has_cat() {
      return m_catDef != null;
    }
  }
}
