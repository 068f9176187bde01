/*
 * Shares WaitForSeconds and WaitForEndOfFrame instances so coroutines can yield them repeatedly
 * instead of allocating new yield objects. Each delay is fixed when the type is initialized. The
 * fields are not readonly, so reassigning one affects every later user.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core {
  public static class AwaitConstants {
		public static WaitForSeconds WaitTenthSecond = new WaitForSeconds(0.1f);
    public static WaitForSeconds WaitQuaterSecond = new WaitForSeconds(0.25f);
    public static WaitForSeconds WaitHalfSecond = new WaitForSeconds(0.5f);
    public static WaitForSeconds WaitThreeQuarterSecond = new WaitForSeconds(0.75f);
    public static WaitForSeconds WaitOneSecond = new WaitForSeconds(1.0f);
    public static WaitForSeconds WaitOneAndHalfSecond = new WaitForSeconds(1.5f);
		public static WaitForSeconds WaitOnePointEightSeconds = new WaitForSeconds(1.8f);
		public static WaitForSeconds WaitTwoSeconds = new WaitForSeconds(2.0f);
    public static WaitForSeconds WaitThreeSeconds = new WaitForSeconds(3.0f);
    public static WaitForSeconds WaitNineTenthSeconds = new WaitForSeconds(0.9f);
    public static WaitForSeconds WaitFiveSeconds = new WaitForSeconds(5.0f);
    public static WaitForSeconds WaitTenSeconds = new WaitForSeconds(10.0f);
    public static WaitForEndOfFrame WaitForEndOfFrame = new WaitForEndOfFrame();
  }
}
