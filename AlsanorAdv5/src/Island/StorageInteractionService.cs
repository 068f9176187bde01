/*
 * Tracks whether a storage session is active and how the item was taken out, reported as a
 * tracking string.
 */
namespace Alsanor.Adv5.Island {
public class StorageInteractionService {
private bool isStorageActive;
private StorageTakeoutType takeoutType;	
public StorageInteractionService() {
}
/// <summary>
/// Each new session resets the takeout to None, while finishing a session keeps it.
/// </summary>
public void StartInteractionSession() {
isStorageActive = true;
takeoutType = StorageTakeoutType.None;
}
public void FinishInteractionSession() {
isStorageActive = false;
}
public bool IsStorageActive() {
return isStorageActive;
}
public void SetItemTakeout(StorageTakeoutType takeoutType) {
this.takeoutType = takeoutType;
}
public string GetStorageTrackingValue() {
switch (takeoutType) {
case StorageTakeoutType.Tapped:
return "tap";
case StorageTakeoutType.Dragged:
return "drag_drop";
case StorageTakeoutType.PlaceAnother:
return "place_another";
// None and any other value report tap.
default:
return "tap";
}
}
}
}
