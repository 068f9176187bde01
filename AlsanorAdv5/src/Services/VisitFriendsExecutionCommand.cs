namespace Alsanor.Adv5.Services
{
	using UnityEngine;

	using Newtonsoft.Json;

	using Alsanor.Foundation.Json;
	using Alsanor.Coroutines;
	using Alsanor.Adv5.Core;
	using Alsanor.AssetBundles;
	using Alsanor.Adv5.Mailbox;

}
