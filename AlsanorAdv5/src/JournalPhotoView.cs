/*
 * Holds the Inspector-assigned image that the photo controller fades and updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class JournalPhotoView : MonoBehaviour
{
    public Image Image;
}
