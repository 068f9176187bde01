/*
 * Scans the children of root once and logs, as one JSON object keyed by child name, each child's
 * hidden-object difficulty and the local x/y position and sprite sorting order of its item,
 * collider, cover and cast parts. Update runs the scan on the first frame that root is set.
 * OnEnable clears both the result and the done flag, so disabling and then enabling the component
 * logs the scene again.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using UnityEngine;
using JetBrains.Annotations;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Services;

/// <summary>
/// Prints positions and sorting orders of item, cover, cast, and collider objects (child GameObject
/// of ScrollItem) of a node of a level graph in scene.
/// </summary>
[ExecuteInEditMode]
public class PrintSceneItemsPosition : MonoBehaviour
{
    public Transform root;

    private class PrintItem
    {
        [JsonProperty("item"), UsedImplicitly]
        public ItemPosition Item;

        [JsonProperty("collider"),UsedImplicitly]
        public ItemPosition Collider;

        [JsonProperty("cast"),UsedImplicitly]
        public ItemPosition Cast;

        [JsonProperty("cover"),UsedImplicitly]
        public ItemPosition Cover;

        [JsonProperty("difficulty"),UsedImplicitly]
        public int Difficulty;
    }

    /// <summary>
    /// Keyed by child name; because Add is used, two children with the same name make the scan
    /// throw.
    /// </summary>
    Dictionary<string, PrintItem> objects = new Dictionary<string, PrintItem>();

    /// <summary>
    /// Set once a scan has started; only OnEnable resets it.
    /// </summary>
    bool run;
    
    void OnEnable()
    {
        objects = new Dictionary<string, PrintItem>();
        run = false;
    }

    void Update()
    {
        if (root == null || run)
            return;

        // Set before scanning, so a scan that throws is not retried every frame.
        run = true;

        // Turns off stack traces for Log messages so the JSON prints alone; they are set back to
        // ScriptOnly after logging.
        Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.None);

        foreach (Transform child in root)
        {
            string name = child.gameObject.name;

            if (name == "background")
                continue;

            Transform item = child.Find("item");
            Transform cover =  child.Find("cover");
            Transform cast = child.Find("cast");
            Transform collider = child.Find("collider");
            var hiddenObject = child.GetComponent<HiddenObjectSceneItem>();


            var printItem = new PrintItem();

            // ITEM
            printItem.Difficulty = hiddenObject != null ? hiddenObject.Difficulty : 0;
            // Every child except background must have an item child with a SpriteRenderer and a
            // collider child, whose sorting is always written as 0.
            printItem.Item = new ItemPosition(item.localPosition, item.GetComponent<SpriteRenderer>().sortingOrder);

            // COLLIDER
            printItem.Collider = new ItemPosition(collider.localPosition, 0);

            // COVER
            printItem.Cover = null;
            // Cover and cast may be missing; their entries then stay null.
            if (cover != null)
            {
                printItem.Cover = new ItemPosition(cover.localPosition, cover.GetComponent<SpriteRenderer>().sortingOrder);
            }

            // CAST
            printItem.Cast = null;
            if (cast != null)
            {
                printItem.Cast = new ItemPosition(cast.localPosition, cast.GetComponent<SpriteRenderer>().sortingOrder);
            }

            objects.Add(name, printItem);
        }

        var settings = JsonSerializerSettingsHelper.CreateSettings();
        string jsonObject = JsonConvert.SerializeObject(objects, settings);
        Debug.Log(jsonObject);

        Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.ScriptOnly);
    }

    /// <summary>
    /// Keeps only x and y of the position and drops z; for example, localPosition (1.5, -2, 4) with
    /// order 3 serializes as x 1.5, y -2, sorting 3.
    /// </summary>
    internal class ItemPosition
    {
        [DefaultValue(0.0), JsonProperty("x"), UsedImplicitly]
        private float x;

        [DefaultValue(0.0), JsonProperty("y"), UsedImplicitly]
        private float y;

        [DefaultValue(0), JsonProperty("sorting"), UsedImplicitly]
        private int sorting;


        public ItemPosition(Vector3 pos, int order)
        {
            x = pos.x;
            y = pos.y;
            sorting = order;
        }
    }
}
