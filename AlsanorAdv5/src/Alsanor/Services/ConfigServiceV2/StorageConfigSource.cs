using Alsanor.Core.Data;
using Alsanor.Core.Storage;
using Newtonsoft.Json;

namespace Alsanor.Services.ConfigServiceV2
{
	/// <summary>
	/// Keeps the <see cref="PersistedConfigData"/> as one JSON entry of an <see cref="ISbsStorage"/>.
	/// </summary>
	public class StorageConfigSource : IReadableConfigSource, IWritableConfigSource
	{
		private const int FormatVersion = 1;

		private readonly ISbsStorage storage;
		private readonly string name;

		public StorageConfigSource (ISbsStorage storage, string name)
		{
			this.storage = storage;
			this.name = name;
		}

		/// <summary>
		/// The kept data, or null if there is none (or it can not be read any more).
		/// </summary>
		public PersistedConfigData Read ()
		{
			if (!storage.Exists (name))
			{
				return null;
			}
			SbsRichData data = storage.Load (name);
			if (data == null || string.IsNullOrEmpty (data.Data) || data.FormatVersion != FormatVersion)
			{
				return null;
			}
			try
			{
				return JsonConvert.DeserializeObject<PersistedConfigData> (data.Data);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public void Write (PersistedConfigData data)
		{
			storage.Save (name, JsonConvert.SerializeObject (data), FormatVersion);
		}

		public void Clear ()
		{
			if (storage.Exists (name))
			{
				storage.Delete (name);
			}
		}

		public string Hash
		{
			get { var data = Read (); return data != null ? data.Hash : null; }
		}

		public string AbTests
		{
			get { var data = Read (); return data != null ? data.AbTests : null; }
		}

		public string PersonalizationString
		{
			get { var data = Read (); return data != null ? data.PersonalizationString : null; }
		}
	}
}
