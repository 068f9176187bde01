/*
 * Holds Inspector-assigned character and background photo views plus a spinner object.
 */
using UnityEngine;

public class JournalPhotosView : MonoBehaviour
{
    public JournalPhotoView CharacterPhoto;
    public JournalPhotoView BackgroundPhoto;
    public GameObject Spinner;
}
