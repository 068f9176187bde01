/*
 * Holds references assigned in the Unity inspector for startup: lifecycle and event system
 * prefabs, background and UI cameras, three logger configuration prefabs, an icon sprite library
 * and a video player prefab.
 */
namespace Alsanor.Adv5.Start
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.Video;
    using Alsanor.Adv5.Core;
    using Alsanor.Adv5.Services;
    using NLog.Unity;

    public class StartPrefabs : MonoBehaviour
    {
        [Header("misc")]
        public LifeCycle LifeCyclePrefab;
        public EventSystem EventSystemPrefab;
        public Camera BackgroundCamera;
        public Camera UICamera;

        [Header("logger")]
        public NLogConfig LoggerPrefab;
        public NLogConfig LoggerDebugPrefab;
        public NLogConfig LoggerWebGLPrefab;

        [Header("sprite libraries")]
        public SpriteLibrary IconsSpriteLibrary;

        [Header("video player")]
        public VideoPlayer VideoPlayerPrefab;
    }
}
