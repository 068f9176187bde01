/*
 * Declares TextMeshPro support types: enums for caret, masking, tag parsing, render flags, texture
 * mapping and alignment, plain structs for page, sprite and tag-attribute data, and internal tween
 * and text-element contracts.
 */
namespace TMPro {
	public enum CaretPosition {
		None = 0,
		Left = 1,
		Right = 2,
	}

	public enum Compute_DistanceTransform_EventTypes {
		Processing = 0,
		Completed = 1,
	}

	public interface ITextElement {
		UnityEngine.Material sharedMaterial { get; }

		void Rebuild(UnityEngine.UI.CanvasUpdate update);

		int GetInstanceID();
	}

	internal interface ITweenValue {
		void TweenValue(float floatPercentage);

		bool ignoreTimeScale { get; }

		float duration { get; }

		bool ValidTarget();
	}

	public enum MaskingOffsetMode {
		Percentage = 0,
		Pixel = 1,
	}

	public enum MaskingTypes {
		MaskOff = 0,
		MaskHard = 1,
		MaskSoft = 2,
	}

	[System.Serializable]
	public struct TMP_FontWeights {
		public TMP_FontAsset regularTypeface;
		public TMP_FontAsset italicTypeface;
	}

	public struct TMP_PageInfo {
		public int firstCharacterIndex;
		public int lastCharacterIndex;
		public float ascender;
		public float baseLine;
		public float descender;
	}

	public struct TMP_SpriteInfo {
		public int spriteIndex;
		public int characterIndex;
		public int vertexIndex;
	}

	public enum TMP_TextElementType {
		Character = 0,
		Sprite = 1,
	}

	public struct TagAttribute {
		public int startIndex;
		public int length;
		public int hashCode;
	}

	/// <summary>
	/// Values are distinct bits (1, 2, 4), so they can be combined as flags; the value 3 is
	/// skipped.
	/// </summary>
	public enum TagType {
		None = 0,
		NumericalValue = 1,
		StringValue = 2,
		ColorValue = 4,
	}

	public enum TagUnits {
		Pixels = 0,
		FontUnits = 1,
		Percentage = 2,
	}

	/// <summary>
	/// Render is 255, with every bit of the low byte set, while DontRender is zero.
	/// </summary>
	public enum TextRenderFlags {
		DontRender = 0,
		Render = 255,
	}

	public enum TextureMappingOptions {
		Character = 0,
		Line = 1,
		Paragraph = 2,
		MatchAspect = 3,
	}

	public enum VertexSortingOrder {
		Normal = 0,
		Reverse = 1,
	}

	public struct XML_TagAttribute {
		public int nameHashCode;
		public TagType valueType;
		public int valueStartIndex;
		public int valueLength;
		public int valueHashCode;
	}

	/// <summary>
	/// Horizontal options use the bits from 1 to 32 and vertical options the bits from 256 to 8192.
	/// One horizontal and one vertical value can therefore be OR-ed into a single number without
	/// overlap; for example, Center | Middle gives 2 + 512 = 514.
	/// </summary>
	public enum _HorizontalAlignmentOptions {
		Left = 1,
		Center = 2,
		Right = 4,
		Justified = 8,
		Flush = 16,
		Geometry = 32,
	}

	public enum _VerticalAlignmentOptions {
		Top = 256,
		Middle = 512,
		Bottom = 1024,
		Baseline = 2048,
		Geometry = 4096,
		Capline = 8192,
	}
}

namespace TMPro.SpriteAssetUtilities {
	public enum SpriteAssetImportFormats {
		None = 0,
		TexturePacker = 1,
	}
}
