/*
 * The room backdrop and its two fusuma. Awake loads the static sprites, Start shrinks the room to
 * 0.85, and set_fusuma picks the door art by rarity level. open_fusuma shakes the doors, slides
 * them apart while the room scales up to full size, then destroys the doors and the ceiling.
 */
using System.Collections;
using valtedor;
using galdelio.common;
using galdelio.sound;
using UnityEngine;

namespace galdelio.game {
  /// <summary>
  /// 畳の部屋
  /// </summary>
  public class Room : RoomObjectBase {
    /// <summary>
    /// Scale the room starts at; set_fusuma_open interpolates from it to 1 as the doors open.
    /// </summary>
    const float INITIAL_ROOM_SCALE = 0.85f;

    [SerializeField]
    SpriteHolder m_ceil = null;

    [SerializeField]
    SpriteHolder m_wall = null;

    [SerializeField]
    SpriteHolder m_floor = null;

    [SerializeField]
    SpriteHolder m_corridor = null;

    [SerializeField]
    SpriteHolder m_fusumaLeft = null;

    [SerializeField]
    SpriteHolder m_fusumaRight = null;

    [SerializeField]
    SpriteHolder m_rug = null;

    [SerializeField]
    SpriteHolder m_tower = null;

    [SerializeField]
    SpriteHolder m_towerForeground = null;

    [SerializeField]
    SpriteHolder m_window = null;

    [SerializeField]
    AudioClip m_fusumaShakeSE = null;

    [SerializeField]
    AudioClip m_fusumaSE = null;

    [SerializeField]
    GameObject[] m_fusumaFxGold = null;

    [SerializeField]
    float m_fusumaShakeDuration = 0.8f;

    [SerializeField]
    Vector2 m_fusumaShakeAmp = new Vector2( 12f, 12f );

    [SerializeField]
    Vector2 m_fusumaShakeSpeed = new Vector2( 50f, 50f );

    [SerializeField]
    float m_fusumaOpenAccele = 2;

    void Awake() {
      m_rug.load_sprite_from_resources( RES_ROOM, "rug" );
      m_tower.load_sprite_from_resources( RES_ROOM, "tower" );
      m_towerForeground.load_sprite_from_resources( RES_ROOM, "tower_foreground" );
      m_window.load_sprite_from_resources( RES_ROOM, "window" );

      m_ceil.load_sprite_from_resources( RES_ROOM, "ceil" );
      m_wall.load_sprite_from_resources( RES_ROOM, "wall" );
      m_floor.load_sprite_from_resources( RES_ROOM, "floor" );
      m_corridor.load_sprite_from_resources( RES_ROOM, "corridor" );

    }

    void Start() {
      transform.localScale = new Vector3( INITIAL_ROOM_SCALE, INITIAL_ROOM_SCALE, 1 );
    }

    void Update() {
    }

    /// <summary>
    /// level indexes the name arrays and must be 0, 1 or 2, since any other value throws. Only
    /// level 2 switches on the gold effect objects, and nothing here switches them off again.
    /// </summary>
    public void set_fusuma( int level ) {
      var names_left = new string[] { "fusuma_l", "fusuma_l_mid", "fusuma_l_hi" };
      m_fusumaLeft.load_sprite_from_resources( RES_ROOM, names_left[level] );

      var names_right = new string[] { "fusuma_r", "fusuma_r_mid", "fusuma_r_hi" };
      m_fusumaRight.load_sprite_from_resources( RES_ROOM, names_right[level] );

      if ( level == 2 ) {
        foreach ( var fxGold in m_fusumaFxGold ) {
          fxGold.SetActive( true );
        }
      }
    }

    public IEnumerator open_fusuma( float duration ) {
      float elapsed = 0;
      float shakeDuration = m_fusumaShakeDuration;

      SoundManager.instance.play_se( m_fusumaShakeSE );

      // Each axis follows a sine scaled by the envelope (1 - elapsed/shakeDuration)^2. With the
      // default amplitude 12, the envelope is 0.25 halfway through, so offsets peak near 3.
      while ( elapsed < shakeDuration ) {
        float x = Mathf.Sin( elapsed * m_fusumaShakeSpeed.x ) * m_fusumaShakeAmp.x;
        float y = Mathf.Sin( elapsed * m_fusumaShakeSpeed.y ) * m_fusumaShakeAmp.y;

        float t = 1 - Mathf.Min( elapsed / shakeDuration, 1 );
        t = Mathf.Pow( t, 2 );
        y *= t;
        x *= t;

        m_fusumaLeft.set_position( x, y );
        m_fusumaRight.set_position( x, y );

        elapsed += Time.deltaTime;
        yield return null;
      }

      elapsed = 0;

      SoundManager.instance.play_se( m_fusumaSE );

      while ( elapsed < duration ) {
        // t is taken before elapsed advances, so the first frame sits at 0. With the default
        // exponent 2 the doors start slowly and speed up: half the time gives t = 0.25.
        float t = Mathf.Pow( elapsed / duration, m_fusumaOpenAccele );

        elapsed += Time.deltaTime;

        set_fusuma_open( t, 0 );
        yield return null;
      }

      // Snaps to the fully open pose, because the loop ends without ever passing t = 1.
      set_fusuma_open( 1, 0 );

      m_fusumaLeft.destroy_game_object();
      m_fusumaRight.destroy_game_object();

      m_ceil.destroy_game_object();
    }

    /// <summary>
    /// The doors move apart symmetrically by up to 540 each, and the room scale follows the same t.
    /// Example: t = 0.5 gives offsets of ±270 and a scale of 0.925.
    /// </summary>
    void set_fusuma_open( float t, float y ) {
      float x = ValteDorUtil.lerp( 0, 540, t );
      m_fusumaLeft.set_position( -x, y );
      m_fusumaRight.set_position( +x, y );

      float scale = ValteDorUtil.lerp( INITIAL_ROOM_SCALE, 1, t );
      transform.localScale = new Vector3( scale, scale, 1 );
    }
  }
}
