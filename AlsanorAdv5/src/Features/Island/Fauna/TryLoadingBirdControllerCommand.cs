/*
 * Loads the bird scene and initialises its controller with per-type bird counts, but only when
 * there are birds to show. Each check and the count lookup read the visited friend's state while a
 * friend visit is active, and the player's aviary state otherwise. When neither condition holds,
 * Execute returns an empty coroutine, so callers can yield on the result either way.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Landmark;
using Alsanor.Coroutines;

namespace Features.Island.Fauna
{
	public class TryLoadingBirdControllerCommand : ICommandAsync
	{
		public TryLoadingBirdControllerCommand(){
		}
		
		[Inject]
		public SceneLoader SceneLoader {private get;set;}
		[Inject]
		public AviaryStateService AviaryStateService {private get;set;}
		[Inject]
		public IsoItemStateService IsoItemStateService {private get;set;}
		[Inject]
		public VisitFriendsStateService VisitFriendsStateService { private get; set; }
	
		public IEnumerator Execute()
		{
			if (HasAnyBirds() || AviaryIsReadyToReleaseFirstBird()) {
				// The counts are read inside ContinueWith, once the scene has loaded, not when
				// Execute is called.
				return SceneLoader.Load<BirdsController>(typeof (BirdsRoot))
					.ContinueWith(birdsController => birdsController.Init(GetBirdAmount()));
			}
			return Coroutines.Empty ();
		}

		private Dictionary<BirdType, int> GetBirdAmount() {
			return (VisitFriendsStateService.IsVisitingAFriend() ? VisitFriendsStateService.GetBirdsAmount() : AviaryStateService.GetBirdsAmount());
		}

		private bool HasAnyBirds() {
			return (VisitFriendsStateService.IsVisitingAFriend() ? VisitFriendsStateService.HasAnyBirds() : AviaryStateService.HasAnyBirds());
		}

		// The first bird is given when the aviary is built, 
		// so this case must be handled manually, since the state gets set later on.
		private bool AviaryIsReadyToReleaseFirstBird() {
			var aviary = IsoItemStateService.PlayerIsoItems.FirstOrDefault(item => item.Id == LandmarkConstants.AviaryId);
			// This is always false while visiting a friend. FirstOrDefault yields null when no
			// player item has the aviary id, which also makes the result false.
			return !VisitFriendsStateService.IsVisitingAFriend() && aviary != null;
		}  
    }
}
