/*
 * Tap target holding the cats: it starts closed and opens once on the first tap accepted while
 * wait_for_kotatu_tap runs. Later it fades out and removes its cat-heap sprite.
 */
using System.Collections;
using valtedor;
using galdelio.common;
using galdelio.sound;
using UnityEngine;
using UnityEngine.EventSystems;


namespace galdelio.game {
  /// <summary>
  /// 猫を持っているこたつ
  /// </summary>
  public class Kotatu : SpriteHolder, IPointerClickHandler {
    [SerializeField]
    SpriteHolder m_catHeap = null;

    [SerializeField]
    AudioClip m_openSE = null;

    bool m_allowTap = false;
    bool m_kotatuOpened = false;

    //---------------------------
    public void Awake() {
      close_kotatu();
      m_catHeap.load_sprite_from_resources( RoomObjectBase.RES_ROOM, "cat_heap" );

      m_allowTap = false;
      m_kotatuOpened = false;
    }

    public void OnPointerClick( PointerEventData eventData ) {
      // Taps before the wait starts or after the first open are ignored. m_kotatuOpened is only
      // cleared in Awake, so a second wait returns at once.
      if ( !m_allowTap || m_kotatuOpened ) {
        return;
      }

      destroy_sprite();
      load_sprite_from_resources( RoomObjectBase.RES_ROOM, "kotatu_open" );

      SoundManager.instance.play_se( m_openSE );

      m_kotatuOpened = true;
    }

    public IEnumerator wait_for_kotatu_tap() {
      m_allowTap = true;

      while ( !m_kotatuOpened ) {
        yield return null;
      }

      m_allowTap = false;
    }

    public void close_kotatu() {
      destroy_sprite();
      load_sprite_from_resources( RoomObjectBase.RES_ROOM, "kotatu_close" );
    }

    public IEnumerator erase_cat_heap() {
      float elapsed = 0;
      float duration = 0.1f;
      // Alpha goes from 1 to 0 over 0.1 seconds. The last frame can overshoot the ratio, so alpha
      // is forced to 0 before the holder is destroyed.
      while ( elapsed <= duration ) {
        m_catHeap.set_alpha( ValteDorUtil.lerp( 1, 0, elapsed / duration ) );
        elapsed += Time.deltaTime;
        yield return null;
      }

      m_catHeap.set_alpha( 0 );
      m_catHeap.destroy_game_object();
    }
  }
}
