/*
 * Turns the objects loaded from an asset bundle into preview entries inside one UI container.
 * InstantiateAll handles each object by its type. Textures and sprites become image cards, and
 * audio clips and text assets become buttons. Prefabs with a SkeletonAnimation are rendered by
 * their own offscreen camera into a card, and other objects are instantiated as they are. Cards
 * and buttons become children of the container, and the character cameras are kept in a list, so
 * DestroyAll can remove both before the next bundle is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Testing;
using Object = UnityEngine.Object;


public class AssetBundleViewerFactory
{
    /// <summary>
    /// Largest image height shown on a card, and the square size of each character render texture
    /// and its card image.
    /// </summary>
    private const int MaxHeight = 512;
    /// <summary>
    /// Base world position for cloned character cameras. InstantiateCharacter moves each later
    /// character 20 units further along negative x, so character 2 sits at x = -1040.
    /// </summary>
    private const int cameraRtOffsetX = -1000;
    private const int cameraRtOffsetY = 0;
    private const int cameraRtOffsetZ = -10;

    private readonly Transform container;
    private readonly Camera cameraRt;

    private readonly AssetBundleViewerCard assetBundleViewerCard;
    private readonly AssetBundleViewerButton assetBundleViewerButton;
    /// <summary>
    /// Cameras created for characters are not children of the container, so DestroyAll has to reach
    /// them through this list.
    /// </summary>
    private readonly List<Camera> cameras = new List<Camera>();

    /// <summary>
    /// Counts character prefabs across InstantiateAll calls and sets each one's camera offset.
    /// DestroyAll does not reset it.
    /// </summary>
    private int characterCount;

    public AssetBundleViewerFactory(Transform container, Camera cameraRT, AssetBundleViewerCard assetBundleViewerCard, AssetBundleViewerButton assetBundleViewerButton)
    {
        this.container = container;
        this.cameraRt = cameraRT;
        this.assetBundleViewerCard = assetBundleViewerCard;
        this.assetBundleViewerButton = assetBundleViewerButton;
    }

    public void InstantiateAll(Object[] allAssets)
    {
        // Holds the source texture of each sprite seen, each texture only once, so a sprite sheet
        // is shown whole after its individual sprites.
        var spriteTextures = new List<Texture2D>();
        foreach (var current in allAssets)
        {
            if (current is Texture2D)
            {
                InstantiateTexture(current as Texture2D);
            }
            else if (current is Sprite)
            {
                var sprite = current as Sprite;
                // Sprites are sized by their bounds, which are in world units rather than pixels.
                InstantiateSprite(sprite, sprite.bounds.size.x, sprite.bounds.size.y);
                if (!spriteTextures.Contains(sprite.texture))
                {
                    spriteTextures.Add(sprite.texture);
                }
            }
            else if (current is AudioClip)
            {
                InstantiateAudioClip(current as AudioClip);
            }
            else if (current is TextAsset)
            {
                InstantiateTextAsset(current as TextAsset);
            }
            else if (current is GameObject)
            {
                var prefab = current as GameObject;
                // Only prefabs with a SkeletonAnimation get a card; other prefabs are skipped.
                if (prefab.GetComponent<SkeletonAnimation>() != null)
                {
                    // InstantiateCharacter creates the camera and clone when it is called. The
                    // returned coroutine only builds the card, a frame later.
                    InstantiateCharacter(prefab, characterCount).StartAndCatch();
                    characterCount++;
                }
            }
            else
            {
                // Any other object type is instantiated straight into the container, without a
                // card.
                Object.Instantiate(current, container.transform);
            }
        }

        foreach (var tex2d in spriteTextures)
        {
            InstantiateTexture(tex2d);
        }
    }

    public void DestroyAll()
    {
        // Destroy is deferred to the end of the frame, so the children are still there while this
        // loop iterates over the container.
        foreach (Transform child in container)
        {
            Object.Destroy(child.gameObject);
        }

        foreach (var camera in cameras)
        {
            Object.Destroy(camera.gameObject);
        }

        cameras.Clear();
    }

    public void InstantiateTexture(Texture2D tex)
    {
        // The sprite covers the whole texture and has a centred pivot. Its empty name makes
        // InstantiateSprite label the card from the texture name instead.
        var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f);
        sprite.name = string.Empty;
        InstantiateSprite(sprite, tex.width, tex.height);
    }

    public void InstantiateSprite(Sprite sprite, float width, float height)
    {
        // Scales down only when the image is taller than MaxHeight, and keeps the aspect ratio.
        // For example, 1024 wide by 2048 high gives a ratio of 0.5, so the image becomes 256 by
        // 512 and the card becomes at least 356 wide by 612 high.
        if (height > MaxHeight)
        {
            var ratio = width/height;
            height = MaxHeight;
            width = height * ratio;
        }

        var card = Object.Instantiate(assetBundleViewerCard, container);
        card.Image.sprite = sprite;
        card.Image.SetNativeSize();
        card.LayoutElement.minHeight = height + 100;
        card.LayoutElement.minWidth = width + 100;
        card.ImageLayoutElement.preferredHeight = height;
        card.ImageLayoutElement.preferredWidth = width;

        if (!sprite.name.IsNullOrEmpty())
        {
            card.Text.text = sprite.name + string.Format("  {0}x{1}", sprite.rect.width, sprite.rect.height);
        }
        else
        {
            // IndexOf returns -1 when there is no dash, so the index becomes 0 and the whole name
            // is kept. A texture named a-b shows as b.
            var index = sprite.texture.name.IndexOf('-') + 1;
            card.Text.text = string.Format("{0}", sprite.texture.name.Substring(index));
        }
        card.transform.localScale = Vector3.one;
        card.gameObject.SetActive(true);
    }

    public void InstantiateAudioClip(AudioClip audioClip)
    {
        var button = CreateButton(audioClip.name);
        // The clip is held by an AudioSource added to the button's view. The click handler looks
        // up the AudioSource on the view it receives and plays it.
        var audioSource = button.View.gameObject.AddComponent<AudioSource>();
        audioSource.clip = audioClip;
        button.OnClickAction = buttonView =>
                               {
                                   var bv = buttonView.GetComponent<AudioSource>();
                                   bv.Play();
                               };
    }

    public void InstantiateTextAsset(TextAsset textAsset)
    {
        var button = CreateButton(textAsset.name);
        button.OnClickAction = buttonView => CreateAndOpenText(textAsset);
    }

    /// <summary>
    /// This method is not an iterator, so the render texture, camera and Spine clone are created as
    /// soon as it is called. The clone is parented to the camera, placed in front of it, and loops
    /// the skeleton's first animation. First throws if the skeleton has no animations.
    /// </summary>
    public IEnumerator InstantiateCharacter(GameObject prefab, int count)
    {
        var rt = new RenderTexture(MaxHeight, MaxHeight, 16, RenderTextureFormat.ARGB32);
        rt.Create();

        var c = Object.Instantiate(cameraRt, new Vector3(cameraRtOffsetX + count * -20, cameraRtOffsetY, cameraRtOffsetZ), Quaternion.identity);
        c.targetTexture = rt;
        cameras.Add(c);

        var clone = Object.Instantiate(prefab, c.transform);
        clone.transform.localPosition = new Vector3(0, -10, 1);

        var skeletonAnimation = clone.GetComponent<SkeletonAnimation>();
        skeletonAnimation.loop = true;
        skeletonAnimation.AnimationName = skeletonAnimation.skeleton.Data.Animations.First().Name;
        clone.ReplaceSpineSkeletonShader();
        clone.SetActive(true);

        return CreateRTCard(prefab, rt);
    }

    private IEnumerator CreateRTCard(GameObject prefab, RenderTexture rt)
    {
        var card = Object.Instantiate(assetBundleViewerCard, container);
        // Image and RawImage are both Graphic components and cannot share a GameObject. Destroy
        // only takes effect at the end of the frame, so the RawImage is added after waiting for
        // it.
        Object.Destroy(card.Image);
        yield return new WaitForEndOfFrame();

        var image = card.ImageGo.AddComponent<RawImage>();
        image.texture = rt;
        image.SetNativeSize();
        card.LayoutElement.minHeight = MaxHeight + 100;
        card.LayoutElement.minWidth = MaxHeight + 100;
        card.ImageLayoutElement.preferredHeight = MaxHeight;
        card.ImageLayoutElement.preferredWidth = MaxHeight;
        card.Text.text = prefab.name;
        card.transform.localScale = Vector3.one;
        card.gameObject.SetActive(true);
    }

    public void CreateAndOpenText(TextAsset textAsset)
    {
        // Writes the text to a new temporary file and hands the file's URL to the operating system
        // to open.
        var fileName = Path.GetTempFileName();
        Debug.Log("creating file " + fileName);
        File.WriteAllText(fileName, textAsset.text);
        Application.OpenURL($"file://{fileName}");
    }

    public AssetBundleViewerButtonController CreateButton(string name)
    {
        var button = Object.Instantiate(assetBundleViewerButton);
        // SetParent keeps the world position by default, so the scale is reset afterwards.
        button.transform.SetParent(container);
        button.transform.localScale = Vector3.one;
        button.gameObject.SetActive(true);
        button.name = name;
        return new AssetBundleViewerButtonController(button);
    }
}
