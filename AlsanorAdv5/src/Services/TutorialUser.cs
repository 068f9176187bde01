/*
 * A scripted player with a fixed id, name and picture URL. Its profile cannot be opened, and its
 * high scores are generated from the chapter and scene rather than stored.
 */
using System;

namespace Alsanor.Adv5.Services
{
	public class TutorialUser : RemoteSocialUser
	{
		private readonly string name;
		private readonly string pictureUrl;

		public TutorialUser(string userId, string name, string pictureUrl)
		{
			id = userId;
			this.name = name;
			this.pictureUrl = pictureUrl;
		}

		protected override string GetNameInternal()
		{
			var state = profileState == null ? null : profileState.PlayerProfileState;
			return state == null ? name : state.APGName;
		}

		public override long GetHighScore(string chapterId, int sceneNumber) {
			return GenerateHighScore(chapterId, sceneNumber);
		}

		const long highScoreBase = 615000;

		long GenerateHighScore (string chapterId, int sceneNumber) {

			Random r = new Random ((chapterId + sceneNumber).GetHashCode ()); //fixed random number for chapter/scene pair
			// Next(-100, 100) gives -100 to 99, so the factor spans -0.02 to 0.0198 and scores
			// fall between about 602700 and 627177.
			float normalizedValue = (r.Next (-100, 100) * 0.0002f);

			long highScore = highScoreBase + (long)(highScoreBase * normalizedValue);
			return highScore;
		}

		protected override string GetPictureUrl()
		{
			return pictureUrl;
		}

		public override bool CanViewProfile()
		{
			return false;
		}
	}
}
