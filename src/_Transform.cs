/*
 * Adds an extension method to Transform whose body performs no work.
 */
using UnityEngine;
public static class _Transform
{
    public static void SetTransformOnTheCenterOfEditorScreen(this Transform t)
    {
    }
}
