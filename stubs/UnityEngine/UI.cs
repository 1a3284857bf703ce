// Stand-in for Unity's UnityEngine.UI components without drawing or layout: graphics keep their
// values (Text, Image), selectables their state; a Button click runs onClick only when the button
// is interactable, enabled and on an active object.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		static Material defaultGraphicMaterial;

		[SerializeField]
		Color m_Color = Color.white;
		[SerializeField]
		Material m_Material;
		[SerializeField]
		bool m_RaycastTarget = true;

		public Color color { get { return m_Color; } set { m_Color = value; } }

		// The material set on it, else the shared default UI material.
		public virtual Material material
		{
			get
			{
				if (m_Material != null) return m_Material;
				if (defaultGraphicMaterial == null) defaultGraphicMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
				return defaultGraphicMaterial;
			}
			set { m_Material = value; }
		}

		public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

		public void SetMaterialDirty() { }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		[SerializeField]
		string m_Text = string.Empty;
		[SerializeField]
		bool m_RichText = true;

		public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }

		public bool supportRichText { get { return m_RichText; } set { m_RichText = value; } }
	}

	public class Image : MaskableGraphic
	{
		[SerializeField]
		Sprite m_Sprite;
		[SerializeField]
		float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

		// Kept between 0 and 1, as in Unity.
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField]
		bool m_Interactable = true;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		public virtual bool IsInteractable() { return m_Interactable; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField]
		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		// A left click runs onClick unless the button is inactive, disabled or not interactable.
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}
	}

	public class Slider : Selectable
	{
		[SerializeField]
		float m_MinValue = 0f;
		[SerializeField]
		float m_MaxValue = 1f;
		[SerializeField]
		float m_Value;

		public float minValue { get { return m_MinValue; } set { m_MinValue = value; } }

		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; } }

		// Kept between minValue and maxValue.
		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
		}
	}

	public class Scrollbar : Selectable
	{
	}

	public class ScrollRect : UIBehaviour
	{
		[SerializeField]
		RectTransform m_Content;
		[SerializeField]
		Scrollbar m_HorizontalScrollbar;
		[SerializeField]
		Scrollbar m_VerticalScrollbar;

		Vector2 position = new Vector2(0f, 1f);

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }

		public Scrollbar horizontalScrollbar { get { return m_HorizontalScrollbar; } set { m_HorizontalScrollbar = value; } }

		public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }

		// No layout runs here: the content stays where it was put, at the top left at first.
		public Vector2 normalizedPosition { get { return position; } set { position = value; } }
	}

	public class GridLayoutGroup : UIBehaviour
	{
	}
}
