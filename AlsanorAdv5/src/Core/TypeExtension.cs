/*
 * Maps scene root types to loaded scenes by name. A type name with a four-character suffix removed
 * gives the scene name, and that scene's root objects are searched for a SceneRoot component. It
 * also builds readable names for generic types.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Scene = UnityEngine.SceneManagement.Scene;

namespace Alsanor.Adv5.Core
{
    public static class TypeExtension
    {
        public static string SceneName(this Type type)
        {
            // Drops the last four characters without checking them, so MapRoot gives Map. A name
            // shorter than four characters throws.
            return type.Name.Substring(0, type.Name.Length - "Root".Length);
        }

        public static SceneRoot SceneRoot(this Type type)
        {
            return FindSceneRoot(type.SceneName());
        }

        public static ISceneController SceneController(this Type type)
        {
            // Calls GetController on the found SceneRoot, so a scene without one ends in a
            // NullReferenceException.
            return FindSceneRoot(type.SceneName()).GetController();
        }

        public static string GetFriendlyFullName(this Type type)
        {
            string friendlyName = type.FullName;
            if (type.IsGenericType)
            {
                int iBacktick = friendlyName.IndexOf('`');
                if (iBacktick > 0)
                {
                    // Cuts the arity and argument list that FullName appends. Dictionary<string,
                    // int> becomes System.Collections.Generic.Dictionary<System.String,
                    // System.Int32> once the arguments are added back.
                    friendlyName = friendlyName.Remove(iBacktick);
                }
                Type[] typeParameters = type.GetGenericArguments();
                // Recursive, so nested generic arguments are formatted the same way.
                string[] typeParameterNames = typeParameters.Select(GetFriendlyFullName).ToArray();
                friendlyName += "<" + string.Join(", ", typeParameterNames) + ">";
            }

            return friendlyName;
        }

        public static string GetFriendlyPropertyName(this Type type)
        {
            if (type.IsGenericType)
            {
                // Uses only the first generic argument's short name, so List<Foo> gives Foo.
                return type.GetGenericArguments().First().Name;
            }

            return type.Name;
        }

        public static SceneRoot FindSceneRoot(this Scene scene)
        {
            SceneRoot sceneRoot = null;

            // Takes the SceneRoot from the first root object that has one, in the order
            // GetRootGameObjects returns them.
            foreach(var go in scene.GetRootGameObjects())
            {
                sceneRoot = go.GetComponent<SceneRoot>();
                if (sceneRoot != null) break;
            }

            if (sceneRoot == null)
            {
                // DontDestroyOnLoadTest (used for unit testing) is a weird tmp fix from Unity
                // (https://docs.unity3d.com/ScriptReference/SceneManagement.SceneManager-dontDestroyOnLoadScene.html)
                var go = FindDontDestroyOnLoadGameObject(scene.name);

                if (go != null)
                {
                    sceneRoot = go.GetComponent<SceneRoot>();
                }
            }

            return sceneRoot;
        }

        private static SceneRoot FindSceneRoot(string name)
        {
            var scene = SceneManager.GetSceneByName(name);
            return scene.FindSceneRoot();
        }

        private static GameObject FindDontDestroyOnLoadGameObject(string name)
        {
            // GameObject.Find returns only active objects, matched by name across loaded scenes.
            return GameObject.Find(name);
        }
    }
}
