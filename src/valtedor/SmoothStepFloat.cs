/*
 * Value-type spring state for one float. update moves value and velocity toward target through
 * ValteDorUtil.smooth_step and stops once both are near rest. Being a struct, each copy carries
 * its own state, so it must be updated in place as a field.
 */
using System;
using UnityEngine;

namespace valtedor {
  [System.Serializable]
  struct SmoothStepFloat {
    [SerializeField, UnityEngine.Range( 0f, 100f ) ]
    float m_spring;

    [SerializeField, Tooltip( "最大速度の制限\n0で制限なし" ), UnityEngine.Range( 0f, 10000f ) ]
    float m_velocityLimit;

    public float velocity {
      get;
      set;
    }

    public float value {
      get;
      set;
    }

    public float target {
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
        return ValteDorUtil.nearly_equal( value, target ) && ValteDorUtil.near_zero( velocity );
      }
    }

    public float distance {
      get {
        return Mathf.Abs( value - target );
      }
    }

    public SmoothStepFloat( float s, float vLimit ) : this() {
      spring = s;
      velocityLimit = vLimit;
    }

    public SmoothStepFloat( float initialValue, float s, float limit ) : this( s, limit ) {
      reset( initialValue );
    }

    public void reset() {
      value = target;
      velocity = 0f;
    }

    public void reset( float target ) {
      this.target = target;
      reset();
    }

    public void update( float dt ) {
      // Both value near target and velocity near zero are required, so a value passing through the
      // target at speed keeps updating.
      if ( isStable ) {
        return;
      }

      // Properties cannot be passed by ref, so velocity goes through a local and is written back.
      var v = velocity;
      value = ValteDorUtil.smooth_step( value, target, ref v, spring, dt, velocityLimit );
      velocity = v;
    }
  }
}
