// Part of the headless Unity engine stand-in: UI widgets that hold their state (no layout or drawing).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		static Material defaultMaterial;
		Material m_Material;

		public Color color { get; set; } = Color.white;
		/// <summary>The material set, or the shared default one when none is.</summary>
		public Material material
		{
			get { return m_Material != null ? m_Material : defaultMaterial ?? (defaultMaterial = new Material { name = "Default UI Material" }); }
			set { m_Material = value; }
		}
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Image : Graphic
	{
		float m_FillAmount = 1;

		public Sprite sprite { get; set; }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public int fillOrigin { get; set; }

		/// <summary>Sizes the rectangle to the sprite's pixel size.</summary>
		public void SetNativeSize()
		{
			if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; } = 14;
		/// <summary>Height of the text's lines at the font size; no wrapping is measured.</summary>
		public float preferredHeight { get { return string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length * fontSize * 1.15f; } }
	}

	public class Selectable : MonoBehaviour
	{
		Graphic m_TargetGraphic;

		/// <summary>The target graphic as an Image; the object's Image when none is set (one is added if missing).</summary>
		public Image image
		{
			get
			{
				if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Image>() ?? gameObject.AddComponent<Image>();
				return m_TargetGraphic as Image;
			}
			set { m_TargetGraphic = value; }
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	/// <summary>A value between minValue and maxValue; a change fires onValueChanged.</summary>
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		float m_Value;

		public float minValue { get; set; } = 0;
		public float maxValue { get; set; } = 1;
		public SliderEvent onValueChanged { get; } = new SliderEvent();

		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}

		public float normalizedValue
		{
			get { return maxValue == minValue ? 0 : (m_Value - minValue) / (maxValue - minValue); }
			set { this.value = Mathf.Lerp(minValue, maxValue, value); }
		}
	}

	public class InputField : Selectable
	{
		public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
		public class SubmitEvent : UnityEvent<string> { }

		public string text { get; set; } = "";
		public CharacterValidation characterValidation { get; set; }
		/// <summary>Fired by whoever ends the editing (a test or the host), with the text.</summary>
		public SubmitEvent onEndEdit { get; } = new SubmitEvent();
	}

	public abstract class LayoutGroup : MonoBehaviour
	{
		public virtual void SetLayoutVertical() { }
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
		public Vector2 spacing { get; set; }
	}

	public class VerticalLayoutGroup : LayoutGroup { }

	public class LayoutElement : MonoBehaviour
	{
		public float minHeight { get; set; } = -1;
	}
}
