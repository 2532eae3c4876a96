/*
 * Starts every RunningCat under this object in the same frame, along with the smoke and cat sound
 * effects, to produce one burst of running-cat effects.
 */
using System.Collections;
using galdelio.common;
using galdelio.data;
using galdelio.sound;
using UnityEngine;

namespace galdelio.game {

  public class CatEmitter : RoomObjectBase {
    [SerializeField]
    AudioClip m_smokeSE = null;

    [SerializeField]
    AudioClip m_catSE = null;

    public IEnumerator start_run() {
      var cats = GetComponentsInChildren<RunningCat>();
      foreach ( var c in cats ) {
        // The cat coroutines run on this emitter and not on each cat, so they live as long as this
        // component does.
        StartCoroutine( c.start_run() );
      }

      //SE
      StartCoroutine( smoke_se() );
      StartCoroutine( cat_se() );

      yield return null;
    }

    IEnumerator cat_se() {
      SoundManager.instance.play_se( m_catSE );
      yield return null;
    }

    IEnumerator smoke_se() {
      SoundManager.instance.play_se( m_smokeSE );
      yield return null;
    }
  }
}
