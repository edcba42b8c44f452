// Stand-in for Unity's UI graphics (UnityEngine.UI.Graphic, MaskableGraphic, Image, RawImage): they hold their values and draw nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual Material material { get => m_Material ??= new Material((Shader)null); set => m_Material = value; }
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>
        /// This does nothing here. Unity's version marks layout, vertices and material dirty for
        /// the next canvas rebuild.
        /// </summary>
        public virtual void SetAllDirty() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
