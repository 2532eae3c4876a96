/*
 * Decides which cats appear and binds them to spawn points. spawn_cats_list picks cats by a debug
 * override, a fixed first-play set, or a per-cat probability roll against the time since the last
 * visit. It then trims the list to the number of RoomCatHolder children. spawn_cats hands the cats
 * to shuffled holders one per step; show_cats reveals them and save_data records the encounters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using valretra;
using galdelio.common;
using galdelio.data;
using galdelio.ui;
using UnityEngine;

namespace galdelio.game {

  /// <summary>
  /// カーテンの向こうを生成
  /// </summary>
  public class RoomCatSpawner : MonoBehaviour {
    [SerializeField]
    UIFormBase m_roomUI = null;

    [SerializeField]
    GameObject m_detailUI = null;

    //---------------------------

    /// <summary>
    /// 外からリストを与えて、それをスポナーのオブジェクトにアタッチする
    /// </summary>
    public IEnumerator spawn_cats( List<CatGameObjDef> cats ) {
      //スポナーの子にある全オブジェクトを対象に、猫を当てはめる
      var spawnPoints = GetComponentsInChildren<RoomCatHolder>();

      //全ての生成ポイントを固定順序にすると不自然になるので、ランダム順にする
      FkUtil.random_shuffle( spawnPoints );

      //1匹ずつアタッチ
      //ただし、生成ポイント数と猫数が違う可能性があるので、少ない方に合わせる
      var numSpawn = Mathf.Min( spawnPoints.Length, cats.Count );
      // Each step yields, so the caller controls pacing. The deletion loop below only runs once
      // the enumerator is advanced past the last cat. Example: 6 holders and 4 cats fill 4 holders
      // and delete 2.
      for ( int n = 0; n < numSpawn; n++ ) {
        spawnPoints[n].spawn_cat( cats[n] );
        yield return null;
      }

      //猫が不足していたら、余ったオブジェクトは削除する
      for ( int n = numSpawn; n < spawnPoints.Length; n++ ) {
        spawnPoints[n].destroy_game_object();
      }
    }

    /// <summary>
    /// In:  プログラム、データ設定
    /// Out: 出現するべき猫CatGameObjDefのリスト
    /// </summary>
    public List<CatGameObjDef> spawn_cats_list() {
      var cats = spawn_cats_list_raw();
      FkUtil.random_shuffle( cats );

      // ここにたどり着く時点でプレハブ複製しているので、これより多く出現できない
      var maxSpawn = GetComponentsInChildren<RoomCatHolder>().Length;
      // Example: 7 cats drawn and 5 holders keep the first 5 of the shuffled list, so which cats
      // are dropped is random.
      if ( cats.Count > maxSpawn ) {
        cats.RemoveRange( maxSpawn, cats.Count - maxSpawn );
      }

      return cats;
    }

    List<CatGameObjDef> spawn_cats_list_raw() {
      if ( DebugUI.forceSpawn >= 0 ) {
        return spawn_cats_list_for_debug( DebugUI.forceSpawn );
      }

      if ( !GameDataManager.instance.playData.firstPlayDone ) {
        return spawn_cats_list_for_first_play();
      }

      //全ての猫を対象にする
      var catAll = CatDefList.instance.get_cats();

      //今回の生成で出現する猫
      var cats = new List<CatGameObjDef>( 20 );

      var nowLocal = DateTime.Now;
      // main overwrites lastSpawnDate only after this runs, so this reads the previous visit.
      var prevLocal = FkUtil.serial_to_date_time( GameDataManager.instance.playData.lastSpawnDate ).ToLocalTime();
      var diffTime = nowLocal - prevLocal;
      foreach ( var c in catAll ) {
        //猫の出現確率を取得
        var probability = c.get_spawn_probability( nowLocal, ( int )diffTime.TotalMinutes );
        //始めから出現しないパターンなら除外
        if ( probability <= 0 ) {
          continue;
        }
        //乱数で出現判定
        if ( UnityEngine.Random.Range( 0f, 1f ) > probability ) {
          continue;
        }
        //出現！
        cats.Add( c );
      }

      return cats;
    }

    List<CatGameObjDef> spawn_cats_list_for_first_play() {
      int remaining = 3;
      var catAll = CatDefList.instance.get_cats();

      //出現する猫
      var cats = new List<CatGameObjDef>( remaining );

      FkUtil.random_shuffle( catAll );

      // First play takes up to 3 random cats with at most 1 star, or fewer if the catalogue has
      // fewer such cats.
      foreach ( var c in catAll ) {
        //猫のレア度を確認、これより低いレア度の場合のみ
        if ( BookDefList.instance.get_item( c.key ).star <= 1 ) {
          cats.Add( c );
          --remaining;
          if ( remaining <= 0 ) {
            break;
          }
        }
      }

      // Set only in memory here; main's save right after spawn_cats_list persists it.
      GameDataManager.instance.playData.firstPlayDone = true;
      return cats;
    }

    List<CatGameObjDef> spawn_cats_list_for_debug( int forceSpawn ) {
      var catAll = CatDefList.instance.get_cats();

      //出現する猫
      var cats = new List<CatGameObjDef>( forceSpawn );

      FkUtil.random_shuffle( catAll );
      for ( int i = 0; i < forceSpawn; ++i ) {
        // Caps at the catalogue size; a forceSpawn of 0 gives an empty list.
        if ( i + 1 <= catAll.Count ) {
          cats.Add( catAll[i] );
        }
      }

      return cats;
    }

    /// <summary>
    /// 現在表示する予定の猫を対象に、データ保存を行う
    /// </summary>
    public void save_data() {
      var spawnPoints = GetComponentsInChildren<RoomCatHolder>();

      var date = FkUtil.date_time_to_serial( DateTime.Now );
      // Overwrites the timestamp main saved earlier with the time the cats were actually shown,
      // and stamps each encounter with that same time.
      GameDataManager.instance.playData.lastSpawnDate = date;

      foreach ( var sp in spawnPoints ) {
        if ( sp.has_cat() ) {
          GameDataManager.instance.add_encount( sp.get_cat_key(), date );
        }
      }

      GameDataManager.instance.save();
    }

    /// <summary>
    /// 対象となる猫を表示する
    /// </summary>
    public void show_cats() {
      var spawnPoints = GetComponentsInChildren<RoomCatHolder>();
      foreach ( var sp in spawnPoints ) {
        sp.set_active( true );
      }
    }

    /// <summary>
    /// 図鑑をUIで開く
    /// </summary>
    public void open_detail( string key ) {
      var bookDefs = new List<BookDef>( 1 );
      bookDefs.Add( BookDefList.instance.get_item( key ) );

      GameObject go = UIFormBase.instantiate_form( m_detailUI );
      go.GetComponent<DetailUI>().open( m_roomUI, bookDefs, 0 );
    }
  }
}
