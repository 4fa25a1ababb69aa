/*
 * Declares three serializable option enums for orientation, end-point handling and wrapping; they
 * carry no logic.
 */
using System;
using UnityEngine;
using DG.Tweening;

[Serializable]
public enum eOrientationMode
{
    NODE,
    TANGENT
}
[Serializable]
public enum eEndPointsMode
{
    AUTO,
    EXPLICIT,
    AUTOCLOSED
}

[Serializable]
public enum eWrapMode
{
    ONCE,
    LOOP
}
