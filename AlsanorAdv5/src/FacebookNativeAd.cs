/*
 * Native ad type that adds no members beyond AbstractNativeAd.
 */
using System;
using Facebook.Unity;
using UnityEngine;
using Object = UnityEngine.Object;

public class FacebookNativeAd : AbstractNativeAd
{
}
