/*
 * Scene references read by DooberUIController: pool parent, doober templates matched by Name,
 * particle object and input blocker.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
	public class DooberUIRoot : SceneRoot<DooberUIRoot, DooberUIController>
	{
		#region Public members
		public Transform ObjectPool;
		public List<DooberViewBase> Doobers;
		public GameObject ParticleGameObject;
		public GameObject UIBlocker;
		#endregion
	}
}
