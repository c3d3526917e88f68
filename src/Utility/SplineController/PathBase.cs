/*
 * Declares the spline controller's end callback and its orientation, wrap and end-point modes.
 */
using UnityEngine;

namespace Assets.Scripts.Utility.SplineController {
  #region Enums

  public delegate void OnEndCallback();

  public enum eOrientationMode {
    NODE,
    TANGENT
  }

  // Declares wrap mode.
  public enum eWrapMode {
    ONCE,
    LOOP
  }

  public enum eEndPointsMode {
    AUTO,
    AUTOCLOSED,
    EXPLICIT
  }

  #endregion
}
