/*
 * Scales immediate-mode GUI uniformly so layouts made for a 480-pixel-high screen fill the real
 * height; apply_scale saves GUI.matrix and restore_scale restores it, so calls must pair.
 */
using UnityEngine;

public static class CGUIScaleModifier
{
    private static Matrix4x4 current_matrix;

    // Устанавливаем матрицу масштабирования GUI по высоте экрана
    public static void apply_scale()
    {
        current_matrix = GUI.matrix;
        float factor = Screen.height / 480f;
        Vector3 scale = Vector3.one;
        scale.x = factor;
        scale.y = factor;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
    }

    // Восстанавливаем исходную матрицу
    public static void restore_scale()
    {
        GUI.matrix = current_matrix;
    }
}
