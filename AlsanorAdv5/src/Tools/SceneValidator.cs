/*
 * Checks a parsed scene PSD against naming and layout rules and collects failures as errors or
 * warnings. TryValidate clears the messages and the name counts, runs the overridable Validate,
 * logs a summary, and succeeds when no errors were recorded; warnings never cause failure. The
 * protected checks record problems through CheckIfValid. ValidateInteractablesInScene runs the
 * uniqueness, component and size checks on each layer group.
 */
namespace Alsanor.Adv5.Tools
{
	using System.Collections.Generic;
	using System.Text.RegularExpressions;
	using System.Text;
	using UnityEngine;

	public class SceneValidator
	{
		/// <summary>
		/// Each interactable group must hold exactly this many item layers and hit layers; zero or
		/// two both fail.
		/// </summary>
		private const int InteractableItemCount = 1;
		private const int InteractableHitCount = 1;

		private readonly List<string> validationErrors = new List<string>();
		private readonly List<string> validationWarnings = new List<string>();

		/// <summary>
		/// Limit on a cast or cover layer's width or height relative to the item layer, in percent.
		/// A value of 300 allows up to three times the item's size in each dimension.
		/// </summary>
		private float MaxCoverOrCastSizeAsPercent = 300;
		/// <summary>
		/// The check is strictly greater, so a 65x65 item (4225) fails while a 66x65 item (4290)
		/// passes.
		/// </summary>
		private int MinItemAreaInPixels = 4225; // 65x65

		/// <summary>
		/// Counts how often each group name occurs in the current run; it is cleared at the start
		/// of TryValidate.
		/// </summary>
		private Dictionary<string, int> interactablesInScene = new Dictionary<string, int>();

		public SceneValidator()
		{

		}

		public bool TryValidate(ScenePSD psd)
		{
			InitValidationResults();
			ResetUniqueInteractableCount();
			// An exception only logs its message and adds no error, so the result reflects only
			// the problems recorded before the throw.
			try
			{
				
				Validate(psd);
			}
			catch (System.Exception e)
			{
				Debug.Log("Exception thrown during validation - " + e.Message);
			}
		
			OutputValidationResults();

			return !AnyErrors();
		}

		/// <summary>
		/// Override this to call the protected checks. The base runs none and reports success
		/// unless errors already exist.
		/// </summary>
		protected virtual bool Validate(ScenePSD psd)
		{
			return !AnyErrors();
		}

		public IEnumerable<string> GetOutput()
		{
			List<string> messages = new List<string>();
			messages.AddRange(validationErrors);
			messages.AddRange(validationWarnings);

			return messages;
		}

		protected void InitValidationResults()
		{
			validationErrors.Clear();
			validationWarnings.Clear();
		}

		protected void ResetUniqueInteractableCount()
		{
			interactablesInScene.Clear();
		}

		/// <summary>
		/// Errors and warnings are each logged as one entry, with a '&gt; ' line per message. The
		/// plain success message appears only when both lists are empty.
		/// </summary>
		protected void OutputValidationResults()
		{
			if (validationErrors.Count > 0 || validationWarnings.Count > 0)
			{
				StringBuilder errorString = new StringBuilder();
				if (validationErrors.Count > 0)
				{
					errorString.Append("VALIDATION FAILURE!");
					foreach (string errorMessage in validationErrors)
					{
						errorString.AppendLine();
						errorString.Append(string.Format("> {0}", errorMessage));
					}
					Debug.LogError(errorString.ToString());
				}
				if (validationWarnings.Count > 0)
				{
					errorString = new StringBuilder();
					errorString.Append("VALIDATION WARNINGS!");
					foreach (string warningMessage in validationWarnings)
					{
						errorString.AppendLine();
						errorString.Append(string.Format("> {0}", warningMessage));
					}
					Debug.LogWarning(errorString.ToString());

					if (validationErrors.Count == 0)
					{
						Debug.Log("VALIDATION SUCCESS WITH WARNINGS!");
					}
				}
			}
			else
			{
				Debug.Log("VALIDATION SUCCESS!");
			}
		}

		protected bool AnyErrors()
		{
			return validationErrors.Count > 0;
		}

		/// <summary>
		/// Records a message only when valid is false, formatting it with args. Any level other
		/// than Warning is treated as an error.
		/// </summary>
		protected void CheckIfValid(bool valid, string message, ValidationLevel validationLevel, params object[] args)
		{
			if (valid == false)
			{
				switch (validationLevel)
				{
					case ValidationLevel.Warning:
						validationWarnings.Add(string.Format(message, args));
						break;
					case ValidationLevel.Error:
						validationErrors.Add(string.Format(message, args));
						break;
					default:
						validationErrors.Add(string.Format(message, args));
						break;
				}
			}
		}

		#region Validation Functions

		protected void ValidateLayerNames(PSDGraphNode psdNodeGraph)
		{
			// Each unignored layer gets three independent checks. A name containing a space also
			// matches the invalid-character pattern, so it yields two errors. Groups may use any
			// valid name, but other layers must start with a listed prefix.
			foreach (PSDGraphNode node in psdNodeGraph.GetUnignored())
			{
				CheckIfValid(!ValidationConstants.ContainsWhitespace(node.Layer.name), "Whitespace found in {0}", ValidationLevel.Error, node.Layer.name);

				CheckIfValid(!ValidationConstants.ContainsInvalidCharacter(node.Layer.name), "Invalid character found in {0}", ValidationLevel.Error, node.Layer.name);

				CheckIfValid(node.Layer.IsLayerGroup() || 
				             node.Layer.name.StartsWith(PSDConstants.SceneThumbnailIdentifier) ||
							 node.Layer.name.StartsWith(PSDConstants.BackgroundIdentifier) ||
							 node.Layer.name.StartsWith(PSDConstants.MainSceneIdentifier) ||
				             node.Layer.name.StartsWith(PSDConstants.MiniScenePrefix) ||
							 node.Layer.name.StartsWith(PSDConstants.UIIdentifier) || 
							 node.Layer.name.StartsWith(PSDConstants.ClueIdentifier) || 
							 node.Layer.name.StartsWith(PSDConstants.ItemIdentifier) || 
							 node.Layer.name.StartsWith(PSDConstants.HitIdentifier) || 
							 node.Layer.name.StartsWith(PSDConstants.CastIdentifier) || 
							 node.Layer.name.StartsWith(PSDConstants.OriginIdentifier) || 
							 node.Layer.name.StartsWith(PSDConstants.DialogueBackgroundIdentifier) ||
				             node.Layer.name.StartsWith(PSDConstants.CoverIdentifier), 
				             
				             "Invalid name for layer - {0}", ValidationLevel.Error, node.Layer.name);
			}
		}
	
		protected virtual void ValidateInteractablesInScene(PSDGraphNode scene)
		{
			// Treats every layer group met while enumerating the scene, other than the scene node
			// itself, as an interactable.
			foreach(PSDGraphNode layer in scene)
			{
				if(layer == scene || !layer.Layer.IsLayerGroup())
					continue;

				ValidateInteractableIsUnique(layer);
				ValidateInteractablesComponents(layer);
				ValidateInteractableSize(layer);
				
			}
		}

		protected virtual void ValidateInteractableIsUnique(PSDGraphNode interactable)
		{
			if(!interactablesInScene.ContainsKey(interactable.Layer.name))
			{
				interactablesInScene.Add(interactable.Layer.name, 1);
			}
			else
			{
				interactablesInScene[interactable.Layer.name]++;
				// Reports only on the second sighting, so a name used three times still gives a
				// single error.
				if(interactablesInScene[interactable.Layer.name] == 2)
				{
					CheckIfValid(false, "'{0}' found multiple times, there can only be one", ValidationLevel.Error, interactable.Layer.name);
				}
			}
		}
		
		protected void ValidateInteractablesComponents(PSDGraphNode interactable)
		{
			int itemCount = 0;
			int hitCount = 0;
			foreach(PSDGraphNode child in interactable)
			{
				// Skips the group node itself. Every other child must be an item, a hit, or a
				// cover, cast or origin layer; each child that is none of these adds its own
				// error.
				if(child == interactable)
					continue;
				
				if(child.Layer.IsItem())
				{
					itemCount++;
				}
				else if(child.Layer.IsHit())
				{
					hitCount++;
				}
				else
				{
					CheckIfValid(child.Layer.IsCover() || child.Layer.IsCast() || child.Layer.IsItemOrigin(), "In '{0}' only extra layers named '{1}','{2}',{3} are valid.", ValidationLevel.Error, 
					             interactable.Layer.name, PSDConstants.CoverIdentifier, PSDConstants.CastIdentifier, PSDConstants.OriginIdentifier);
				}
			}
			
			CheckIfValid(itemCount == InteractableItemCount, "'{0}' requires one '{1}' in layer", ValidationLevel.Error, interactable.Layer.name, PSDConstants.ItemIdentifier);
			CheckIfValid(hitCount == InteractableHitCount, "'{0}' requires one '{1}' in layer", ValidationLevel.Error, interactable.Layer.name, PSDConstants.HitIdentifier);
		}

		protected void ValidateInteractableSize(PSDGraphNode interactable)
		{
			// Requires an item child. The component check runs first and records a missing item as
			// an error. Cast and cover layers are optional.
			PSDGraphNode itemLayer = interactable.FindChild(PSDConstants.ItemIdentifier);
			PSDGraphNode castLayer = interactable.FindChild(PSDConstants.CastIdentifier);
			PSDGraphNode coverLayer = interactable.FindChild(PSDConstants.CoverIdentifier);
			
			CheckIfValid(GetLayerArea(itemLayer.Layer) > MinItemAreaInPixels, 
				"Item layer area for {0} is too small, must be at least {1}px", ValidationLevel.Error, interactable.Layer.name, MinItemAreaInPixels);
			if (castLayer != null)
			{
				// An oversized cast only produces a warning, while an oversized cover is an error
				// and fails validation.
				CheckIfValid(!IsMoreThanPercentLarger(castLayer.Layer, itemLayer.Layer, MaxCoverOrCastSizeAsPercent), "Cast layer for '{0}' is too large!", ValidationLevel.Warning, interactable.Layer.name);
			}
			if (coverLayer != null)
			{
				CheckIfValid(!IsMoreThanPercentLarger(coverLayer.Layer, itemLayer.Layer, MaxCoverOrCastSizeAsPercent), "Cover layer for '{0}' is too large!", ValidationLevel.Error, interactable.Layer.name);				
			}
		}

		protected bool IsMoreThanPercentLarger(PsdParser.PSDLayer layer, PsdParser.PSDLayer originalLayer, float percent)
		{
			// Width and height are compared separately, not as area. With percent 300, an item of
			// 100x80 and a cover of 310x200 give ratios 3.1 and 2.5, and 3.1 > 3 makes the cover
			// too large.
			float percentAsFloat = percent / 100;
			float percentWidth = (float)layer.Width() / originalLayer.Width();
			float percentHeight = (float)layer.Height() / originalLayer.Height();
			return percentWidth > percentAsFloat || percentHeight > percentAsFloat;
		}

		protected int GetLayerArea(PsdParser.PSDLayer layer)
		{
			return layer.Width() * layer.Height();
		}

		#endregion
	}

	public static class ValidationConstants
	{
		private static Regex WhitespaceRegex = new Regex(@"\s");
		/// <summary>
		/// Only ASCII letters, digits and underscore are allowed; one other character is enough for
		/// Match to succeed.
		/// </summary>
		private static Regex InvalidCharacterRegex = new Regex(@"[^a-zA-Z0-9_]");

		public static bool ContainsWhitespace(string name)
		{
			return WhitespaceRegex.Match(name).Success;
		}

		public static bool ContainsInvalidCharacter(string name)
		{
			return InvalidCharacterRegex.Match(name).Success;
		}
	}
}
