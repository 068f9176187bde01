/*
 * Writes rotation to the material's _Strength float every frame, in edit mode too.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class RotateImage : Image
{
    [Range(0.0f, 360.0f)]
    public float rotation;

    void Update ()
    {
        material.SetFloat ("_Strength", rotation);
    }
}
