// Stand-in for Unity's UI (UnityEngine.UI: Graphic, Image, Text, Button) and its pointer events
// (UnityEngine.EventSystems). Nothing is drawn: the start program's show command prints what they hold.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public virtual Texture mainTexture
        {
            // Null here; Unity's Graphic gives a shared white texture, as its Image also does when
            // no sprite is set.
            get { return null; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public override Texture mainTexture
        {
            get { return sprite?.texture; }
        }

        public void SetNativeSize()
        {
            if (sprite != null)
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta { get; set; }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
