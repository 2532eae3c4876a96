/*
 * Spring easing of a Vector3 toward target, computed inline. Each update applies the exact step of
 * a critically damped spring with rate spring, then optionally clamps the per-step move and the
 * velocity.
 */
using System;
using UnityEngine;

namespace valtedor {
  [System.Serializable]
  public struct SmoothStepVector3 {
    [SerializeField, UnityEngine.Range( 0f, 100f ) ]
    float m_spring;

    [SerializeField, Tooltip( "最大速度の制限\n0で制限なし" ), UnityEngine.Range( 0f, 10000f ) ]
    float m_velocityLimit;

    public Vector3 value {
      get;
      set;
    }

    public Vector3 target {
      get;
      set;
    }

    public Vector3 velocity {
      get;
      set;
    }

    public float spring {
      get {
        return m_spring;
      }
      set {
        m_spring = value;
      }
    }

    public float velocityLimit {
      get {
        return m_velocityLimit;
      }
      set {
        m_velocityLimit = value;
      }
    }

    public bool isStable {
      get {
        return FkVector3Util.nearly_equal( value, target ) && FkVector3Util.near_zero( velocity );
      }
    }

    public float distance {
      get {
        return Vector3.Distance( value, target );
      }
    }

    public SmoothStepVector3( float s, float limit ) : this() {
      spring = s;
      velocityLimit = limit;
    }

    public void reset() {
      velocity = Vector3.zero;
      value = target;
    }

    public void reset( Vector3 target ) {
      this.target = target;
      reset();
    }

    public void update( float dt ) {
      if ( isStable ) {
        return;
      }

      var d = value - target;
      // With spring 0, inv is 1 and nothing pulls toward the target: value drifts at its current
      // velocity.
      var inv = Mathf.Exp( -spring * dt );

      // Example: spring 10, dt 0.1, offset 1 and velocity 0 give inv ≈ 0.368 and velocity_d = 1.
      // The new offset is (1 + 1) × 0.368 ≈ 0.736 and the new velocity is -10 × 0.368 ≈ -3.68.
      Vector3 velocity_d = ( velocity + d * spring ) * dt;
      Vector3 result_d = ( d + velocity_d ) * inv - d;

      float velClamp = velocityLimit;
      if ( velClamp > 0f ) {
        result_d = FkVector3Util.abs_clamp( result_d, velClamp * dt );
      }

      value = target + d + result_d;
      velocity = ( velocity - velocity_d * spring ) * inv;

      if ( velClamp > 0f ) {
        velocity = FkVector3Util.abs_clamp( velocity, velClamp );
      }
    }
  }
}
