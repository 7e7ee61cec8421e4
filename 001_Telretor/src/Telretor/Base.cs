/*
 * Caches references to the common Unity components on the same GameObject in one Components struct
 * during Awake. Subclasses and extension helpers then read them through GetComponents instead of
 * calling GetComponent each time. A field stays null when the object lacks that component. Nothing
 * refreshes the cache after Awake, so a component added later is not seen, and an override of
 * Awake must call base.Awake before reading the cache.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Telretor
{
    public class Base : MonoBehaviour
    {
        public struct Components
        {
            public UnityEngine.Camera camera;
            public RectTransform rectTransform;
            public SpriteRenderer spriteRenderer;
            public MeshRenderer meshRenderer;
            public Image imageRenderer;
            public CanvasGroup canvasGroup;
            public TrailRenderer trailRenderer;
            public UnityEngine.UI.Text text;
            public TextMesh textMesh;
            public Rigidbody rigidBody;
            public Rigidbody2D rigidBody2d;
            public Renderer renderer;
            public Material material;
            public Button button;
        };

        protected Components components;

        protected virtual void Awake()
        {
            components.camera = gameObject.GetComponent<UnityEngine.Camera>();
            components.rectTransform = GetComponent<RectTransform>();
            components.spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            components.meshRenderer = gameObject.GetComponent<MeshRenderer>();
            components.imageRenderer = gameObject.GetComponent<Image>();
            components.trailRenderer = gameObject.GetComponent<TrailRenderer>();
            components.canvasGroup = gameObject.GetComponent<CanvasGroup>();
            components.text = gameObject.GetComponent<UnityEngine.UI.Text>();
            components.textMesh = gameObject.GetComponent<UnityEngine.TextMesh>();
            components.rigidBody = gameObject.GetComponent<Rigidbody>();
            components.rigidBody2d = gameObject.GetComponent<Rigidbody2D>();
            // Renderer matches any renderer type, so this usually holds the same instance as one
            // of the typed renderer fields above.
            components.renderer = gameObject.GetComponent<Renderer>();
            // Material is not a component: it is the renderer's shared material, if any.
            components.material = components.renderer != null ? components.renderer.sharedMaterial : null;
            components.button = gameObject.GetComponent<UnityEngine.UI.Button>();
        }

        /// <summary>
        /// The struct is returned by value, so assigning a field of the result leaves the cache
        /// unchanged, while setting properties on the referenced components does change them.
        /// </summary>
        public virtual Components GetComponents()
        {
            return components;
        }
    }
}
