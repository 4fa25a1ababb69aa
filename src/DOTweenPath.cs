using System;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Options;
using Path = DG.Tweening.Plugins.Core.PathCore.Path;

/// <summary>
/// Unity saves serialized enums by number, so reordering members remaps values already stored in
/// scenes and prefabs.
/// </summary>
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
