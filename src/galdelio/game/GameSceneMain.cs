/*
 * Drives the game scene from load to an interactive room as a single coroutine. It draws the list
 * of cats, saves the spawn time and feeds the spawner enumerator while fading in and opening the
 * fusuma. It then waits for the Kotatu tap, plays the smoke and running-cat effects, reveals the
 * hidden cats and records their encounters. The EventSystem is switched off and on around each
 * phase, so taps only land during the Kotatu wait and after everything settles. Going to the
 * background returns straight to the Entry scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using valretra;
using lanralin;
using galdelio.common;
using galdelio.data;
using galdelio.sound;
using galdelio.ui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace galdelio.game {
  /// <summary>
  /// S001_01_Game シーンのメイン
  /// </summary>
  public class GameSceneMain : MonoBehaviour {
    [SerializeField]
    Transform m_roomObjectRoot = null;

    [SerializeField]
    SmokeEmitter m_smokeEmitter = null;

    [SerializeField]
    CatEmitter m_catEmitter = null;

    [SerializeField]
    RoomCatSpawner m_catSpawner = null;

    [SerializeField]
    GameObject m_mainUI = null;

    [SerializeField]
    AudioClip m_bgm = null;

    /// <summary>
    /// While true, play_cat_voice drops every request; only suspend changes it.
    /// </summary>
    bool m_suspended = false;

    [SerializeField]
    float m_fadeInDuration = 0.2f;

    [SerializeField]
    float m_waitAfterFadeIn = 1f;

    [SerializeField]
    float m_fusumaOpenDuration = 0.5f;

    [SerializeField]
    float m_waitBeforeCatRun = 0.5f;

    [SerializeField]
    float m_smokeStayDuration = 1.6f;

    [SerializeField]
    float m_waitBeforeInputEnable = 2;


    void Start() {
      StartCoroutine( main() );
    }

    public void Update() {
    }

    /// <summary>
    /// Both the focus and pause callbacks route here, and the decision rests on SceneMainCommon
    /// alone, not on the flag each callback receives.
    /// </summary>
    void return_to_entry_if_application_stopped() {
      if ( SceneMainCommon.is_application_in_background() ) {
        return_to_entry();
      }
    }

    public void OnApplicationFocus( bool focus ) {
      return_to_entry_if_application_stopped();
    }

    public void OnApplicationPause( bool pause ) {
      return_to_entry_if_application_stopped();
    }

    void return_to_entry() {
      SoundManager.instance.bgmPlayer.stop();
      ScreenFader.instance.reset_fade( 1f );
      SceneManager.LoadScene( "Entry" );
    }

    public void suspend( bool suspended ) {
      m_suspended = suspended;
    }

    public void play_cat_voice( string name ) {
      if ( !m_suspended ) {
        SoundManager.instance.play_se( name );
      }
    }

    /// <summary>
    /// Picks the door level from cats the player has never met. An unmet cat with 5 or more stars
    /// gives 2 and ends the search, an unmet 4-star gives 1, and anything else leaves 0. Encounters
    /// for this visit are only added later by save_data, so today's cats still count as unmet.
    /// Example: unmet stars 3 and 4 plus an already met 5-star gives 1.
    /// </summary>
    void set_fusuma( Room room, List<CatGameObjDef> cats ) {
      int level = 0;
      foreach ( var c in cats ) {
        if ( GameDataManager.instance.get_encount_times( c.key ) == 0 ) {
          var b = BookDefList.instance.get_item( c.key );
          if ( b.star >= 5 ) {
            level = 2;
            break;
          } else if ( b.star == 4 ) {
            level = 1;
          }
        }
      }
      room.set_fusuma( level );

    }

    /// <summary>
    /// wait秒待機しながら、必要に応じてスポーンする
    /// スポーンが終わったら、wait経過するまで待機
    /// </summary>
    IEnumerator spawn_and_wait( float wait, IEnumerator spawner, int maxSpawn ) {
      // Advances the spawner synchronously within this frame, then waits only for the part of wait
      // not already spent, measured in real time. Example: wait 0.5 with spawning taking 0.12 s
      // leaves a 0.38 s wait; if spawning overran, it still yields one frame.
      var startT = Time.realtimeSinceStartup;
      // Each MoveNext assigns one cat. A negative maxSpawn never reaches zero through the
      // decrement, so -1 runs the spawner to exhaustion, including its last step that deletes
      // unused holders.
      while ( maxSpawn-- != 0 && spawner.MoveNext() ) { }
      var endT = Time.realtimeSinceStartup;

      var elapsed = ( endT - startT );
      wait -= elapsed;
      if ( wait > 0f ) {
        yield return new WaitForSeconds( wait );
      } else {
        yield return null;
      }
    }

    IEnumerator main() {
      //--------------------
      //入力禁止
      var eventSystem = FindObjectOfType<EventSystem>();
      eventSystem.enabled = false;

      //猫スポナーをアクティブ化、スポーン準備
      m_catSpawner.gameObject.SetActive( true );
      //GameObjectにアタッチされていない猫データも含めて、出現させるリストを作成
      var cats = m_catSpawner.spawn_cats_list();

      //出現日時を即時に保存
      GameDataManager.instance.playData.lastSpawnDate = FkUtil.date_time_to_serial( DateTime.Now );
      // Saved before any animation and after spawn_cats_list has read the previous value. Leaving
      // the scene early therefore still keeps this draw's time and any first-play flag set during
      // the draw.
      GameDataManager.instance.save();

      //猫スポナーから、１匹ずつオブジェクトを作る
      var spawner = m_catSpawner.spawn_cats( cats );

      var room = GameObject.Find( "Room" ).GetComponent<Room>();

      //出現させる猫が珍しい場合、襖を見栄えの良いものに差し替える
      set_fusuma( room, cats );

      //--------------------
      //フェードとタイミングの調整して、各種演出

      ScreenFader.instance.reset_fade( 1f );

      //猫のスポーンを0.5秒待つ
      yield return spawn_and_wait( 0.5f, spawner, 4 );

      //フェードイン完了待ち
      yield return ScreenFader.instance.wait_fade_in( m_fadeInDuration );
      //エフェクト表示前に、X秒待つ
      yield return new WaitForSeconds( m_waitAfterFadeIn );

      //総タツたちを出す
      yield return room.open_fusuma( m_fusumaOpenDuration );

      // ここで入力有効
      // 総タツをタップして開く
      eventSystem.enabled = true;

      var prompt = GameObject.Find( "TapPrompt" ).GetComponent<TapPrompt>();
      prompt.start();

      //--------------------
      //入力待ち
      var kotatu = GameObject.Find( "Kotatu" ).GetComponent<Kotatu>();
      // Blocks until the Kotatu reports it was opened, and it only accepts a tap while this wait
      // runs.
      yield return kotatu.wait_for_kotatu_tap();

      //--------------------
      //入力禁止
      prompt.stop();
      eventSystem.enabled = false;

      //--------------------
      //煙表示
      m_smokeEmitter.gameObject.SetActive( true );
      StartCoroutine( m_smokeEmitter.start_load() );

      //煙が出てから少し待機し、猫を出す
      yield return new WaitForSeconds( 0.1f );

      //猫生成が完了するまで待機（待機中に煙が終了してしまうのを防ぐため）
      yield return spawn_and_wait( m_waitBeforeCatRun, spawner, -1 );

      //猫を出させてから、少し待機
      yield return new WaitForSeconds( m_waitBeforeCatRun );

      //--------------------
      //猫持ちのこたつの中身を消す
      StartCoroutine( kotatu.erase_cat_heap() );

      //--------------------
      //煙表示操作
      StartCoroutine( m_smokeEmitter.start_appear_animation() );

      m_catEmitter.gameObject.SetActive( true );
      // Started, not yielded, so the heap fade, the smoke and the running cats overlap, and main
      // only waits m_smokeStayDuration after starting them.
      StartCoroutine( m_catEmitter.start_run() );

      //指定秒数待つ
      yield return new WaitForSeconds( m_smokeStayDuration );

      //--------------------
      //エフェクト後始末等
      //こたつが閉じる
      kotatu.close_kotatu();
      //猫エフェクトを削除
      m_catEmitter.destroy_game_object();
      //煙エフェクト消滅開始
      StartCoroutine( m_smokeEmitter.start_disappear_animation() );

      //UI表示
      m_mainUI.SetActive( true );
      FindObjectOfType<galdelio.ui.MainMenuManager>().set_menu_button_enable( true );

      //--------------------
      //スポナーに対して、最後の仕上げをする
      m_catSpawner.show_cats();

      // BGM再生
      SoundManager.instance.bgmPlayer.fadeVolume = 1f;
      // The BGM call receives 0.2 seconds less than the input wait; with the default of 2 that is
      // 1.8.
      SoundManager.instance.bgmPlayer.play( m_bgm, m_waitBeforeInputEnable - 0.2f );

      //指定秒数待つ
      yield return new WaitForSeconds( m_waitBeforeInputEnable );

      //--------------------
      //猫を見せた後にセーブ
      m_catSpawner.save_data();

      //入力有効
      eventSystem.enabled = true;

      //--------------------
      //使われていない（多分）アセットをUnloadする
      Resources.UnloadUnusedAssets();
    }
  }
}
