using UnityEngine;

/// <summary>
/// [概要]  Transformに対する拡張クラス
/// </summary>
public static class TransformExtensions
{
    /// <summary>
    /// Sets localPosition.y and keeps x and z.
    /// </summary>
    public static void SetLocalPositionY(this Transform self, float y)
    {
        var position = self.localPosition;
        position.y = y;
        self.localPosition = position;
    }
}
