/*
 * A Node-based button that receives Unity EventSystem pointer and select events and drops them
 * while it is not interactable. For each event it can invoke a UnityEvent (down, up, click, move),
 * play an AudioSource, swap the sprite and run a scale tween. Every feedback step is optional: a
 * null audio source or sprite, or a scale of zero, skips it. OnStart captures the current sprite
 * so that exit and up can restore the original look. While a pointer is held, FixedUpdate fires
 * the move event every physics step.
 */
using System;
using DG.Tweening;

using Telretor.Audio;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


namespace Telretor.Entities
{
    public class Button : Node, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler
    {
        [Serializable]
        public struct ButtonAudio
        {
            public AudioSource onPointerEnter;
            public AudioSource onPointerExit;
            public AudioSource onPointerDown;
            public AudioSource onPointerUp;
            public AudioSource onPointerClick;
            public AudioSource onSelect;
        };

        [Serializable]
        public struct ButtonSprites
        {
            public Sprite onPointerEnter;
            public Sprite onPointerExit;
            public Sprite onPointerDown;
            public Sprite onPointerUp;
            public Sprite onPointerClick;
            public Sprite onSelect;
            
            public Sprite onDisabled;
            public Sprite onEnabled;
        };

        /// <summary>
        /// Target scale and duration for one event; a scale of zero turns that event's scale tween
        /// off.
        /// </summary>
        [Serializable]
        public struct ButtonScaleParameter
        {
            public double scale;
            public double time;
        }

        [Serializable]
        public struct ButtonScale
        {
            public ButtonScaleParameter onPointerEnter;
            public ButtonScaleParameter onPointerExit;
            public ButtonScaleParameter onPointerDown;
            public ButtonScaleParameter onPointerUp;
            public ButtonScaleParameter onPointerClick;
            public ButtonScaleParameter onSelect;
        };

        /// <summary>
        /// True between pointer down and pointer up, set even when the button is not interactable;
        /// FixedUpdate reads it to drive OnMove.
        /// </summary>
        protected bool active;

        [Header("Button references")]
        public ButtonSprites buttonSprites;
        public ButtonScale buttonScale;
        public ButtonAudio buttonAudio;

        [Header("Button events")]
        [SerializeField] protected UnityEvent pointerClick;
        [SerializeField] protected UnityEvent pointerUp;
        [SerializeField] protected UnityEvent pointerDown;
        [SerializeField] protected UnityEvent pointerMove;

        /// <summary>
        /// Without SerializeField this protected field is not serialized; it starts true and
        /// changes only through EnableInteractions, DisableInteractions or SetInteractions.
        /// </summary>
        [Header("Button settings")]
        protected bool interactable = true;

        /// <summary>
        /// Runs Node's create-or-hide logic only when this is the single Node-derived component on
        /// the GameObject, and skips it otherwise.
        /// </summary>
        protected override void Start()
        {
            if (GetComponents<Node>().Length == 1)
            {
                base.Start();
            }
        }

        /// <summary>
        /// Called from Node.Awake. The Image is read before the SpriteRenderer, so on an object
        /// with both, the up and exit sprites come from the Image while onEnabled ends up as the
        /// SpriteRenderer's sprite.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            if (GetComponent<UnityEngine.UI.Image>() != null)
            {
                if (buttonSprites.onPointerUp == null)
                {
                    buttonSprites.onPointerUp = GetComponent<UnityEngine.UI.Image>().sprite;
                }

                if (buttonSprites.onPointerExit == null)
                {
                    buttonSprites.onPointerExit = GetComponent<UnityEngine.UI.Image>().sprite;
                }

                // onEnabled is always overwritten with the current sprite, replacing any Inspector
                // value whenever an Image or SpriteRenderer exists.
                buttonSprites.onEnabled = GetComponent<UnityEngine.UI.Image>().sprite;
            }

            if (GetComponent<UnityEngine.SpriteRenderer>() != null)
            {
                if (buttonSprites.onPointerUp == null)
                {
                    buttonSprites.onPointerUp = GetComponent<UnityEngine.SpriteRenderer>().sprite;
                }

                if (buttonSprites.onPointerExit == null)
                {
                    buttonSprites.onPointerExit = GetComponent<UnityEngine.SpriteRenderer>().sprite;
                }

                buttonSprites.onEnabled = GetComponent<UnityEngine.SpriteRenderer>().sprite;
            }
        }

        /// <summary>
        /// Clearing active keeps a button that is created again after being destroyed mid-press
        /// from firing move events.
        /// </summary>
        protected override void OnCreate()
        {
            base.OnCreate();

            active = false;
        }

        protected override void OnDestroyed()
        {
            base.OnDestroyed();
        }

        public void OnPointerEnter(PointerEventData e)
        {
            if (interactable == true)
            {
                OnPointerEnter();
            }
        }

        public void OnPointerExit(PointerEventData e)
        {
            if (interactable == true)
            {
                OnPointerExit();
            }
        }   

        /// <summary>
        /// active is set before the interactable check; OnMove checks interactable again, so a held
        /// disabled button still raises no move events.
        /// </summary>
        public void OnPointerDown(PointerEventData e)
        {
            active = true;

            if (interactable == true)
            {
                OnPointerDown();
            }
        }        

        public void OnPointerUp(PointerEventData e)
        {
            active = false;

            if (interactable == true)
            {
                OnPointerUp();
            }
        }   

        public void OnPointerClick(PointerEventData e)
        {
            if (interactable == true)
            {
                // Only a GameObject with exactly this name also calls GGManager.showAD before the
                // normal click handling.
                if(name == "abcd")
                    GGManager.showAD(4);
                OnPointerClick();
            }
        }

        /// <summary>
        /// Public entry for the move event, called from FixedUpdate on each physics step while the
        /// pointer is held.
        /// </summary>
        public void OnMove()
        {
            if (interactable == true)
            {
                OnPointerMove();
            }
        }        

        public void OnSelect(BaseEventData e)
        {
            if (interactable == true)
            {
                OnSelect();
            }
        }

        protected virtual void OnPointerEnter()
        {
            OnPointerEnterAudio();
            OnPointerEnterSprites();            
            OnPointerEnterScale();
        }

        protected virtual void OnPointerExit()
        {
            OnPointerExitAudio();
            OnPointerExitSprites();            
            OnPointerExitScale();
        }

        /// <summary>
        /// Listeners run before the audio, sprite and scale steps. A listener that calls
        /// DisableInteractions will have its disabled sprite replaced if onPointerDown is set.
        /// </summary>
        protected virtual void OnPointerDown()
        {
            if (pointerDown != null)
            {
                pointerDown.Invoke();
            }

            OnPointerDownAudio();
            OnPointerDownSprites();            
            OnPointerDownScale();
        }

        protected virtual void OnPointerUp()
        {
            if (pointerUp != null)
            {
                pointerUp.Invoke();
            }

            OnPointerUpAudio();
            OnPointerUpSprites();            
            OnPointerUpScale();
        }

        protected virtual void OnPointerClick()
        {
            if (pointerClick != null)
            {
                pointerClick.Invoke();
            }

            OnPointerClickAudio();
            OnPointerClickSprites();            
            OnPointerClickScale();
        }

        protected virtual void OnPointerMove()
        {
            if (pointerMove != null)
            {
                pointerMove.Invoke();
            }
        }   

        protected virtual void OnSelect()
        {
            OnSelectAudio();
            OnSelectSprites();
            OnSelectScale();
        }

        protected virtual void OnPointerEnterAudio()
        {
            if (buttonAudio.onPointerEnter != null)
            {
                Telretor.Audio.Sound.Play(buttonAudio.onPointerEnter, -1.0, -1.0);
            }
        }

        protected virtual void OnPointerExitAudio()
        {
            if (buttonAudio.onPointerExit != null)
            {
                Telretor.Audio.Sound.Play(buttonAudio.onPointerExit, -1.0, -1.0);
            }
        }

        protected virtual void OnPointerDownAudio()
        {
            if (buttonAudio.onPointerDown != null)
            {
                Telretor.Audio.Sound.Play(buttonAudio.onPointerDown, -1.0, -1.0);
            }
        }

        protected virtual void OnPointerUpAudio()
        {
            if (buttonAudio.onPointerUp != null)
            {
                Telretor.Audio.Sound.Play(buttonAudio.onPointerUp, -1.0, -1.0);
            }
        }

        protected virtual void OnPointerClickAudio()
        {
            if (buttonAudio.onPointerClick != null)
            {
                Telretor.Audio.Sound.Play(buttonAudio.onPointerClick, -1.0, -1.0);
            }
        }

        protected virtual void OnSelectAudio()
        {
            if (buttonAudio.onSelect != null)
            {
                Telretor.Audio.Sound.Play(buttonAudio.onSelect, -1.0, -1.0);
            }
        }

        protected virtual void OnPointerEnterSprites()
        {
            if (buttonSprites.onPointerEnter != null)
            {
                Node_Misc.ChangeSprite(this, buttonSprites.onPointerEnter);
            }
        }        

        /// <summary>
        /// After OnStart, onPointerExit is null only when no Image or SpriteRenderer was present,
        /// so the onEnabled fallback applies mainly to such objects.
        /// </summary>
        protected virtual void OnPointerExitSprites()
        {
            if (buttonSprites.onPointerExit != null)
            {
                Node_Misc.ChangeSprite(this, buttonSprites.onPointerExit);
            }
            else
            {
                Node_Misc.ChangeSprite(this, buttonSprites.onEnabled);
            }
        }

        protected virtual void OnPointerDownSprites()
        {
            if (buttonSprites.onPointerDown != null)
            {
                Node_Misc.ChangeSprite(this, buttonSprites.onPointerDown);
            }
        }

        /// <summary>
        /// Like exit, up falls back to onEnabled, so releasing the pointer returns the button to
        /// its resting sprite.
        /// </summary>
        protected virtual void OnPointerUpSprites()
        {
            if (buttonSprites.onPointerUp != null)
            {
                Node_Misc.ChangeSprite(this, buttonSprites.onPointerUp);
            }
            else
            {
                Node_Misc.ChangeSprite(this, buttonSprites.onEnabled);
            }
        }

        protected virtual void OnPointerClickSprites()
        {
            if (buttonSprites.onPointerClick != null)
            {
                Node_Misc.ChangeSprite(this, buttonSprites.onPointerClick);
            }
        }

        protected virtual void OnSelectSprites()
        {
            if (buttonSprites.onSelect != null)
            {
                Node_Misc.ChangeSprite(this, buttonSprites.onSelect);
            }
        }

        /// <summary>
        /// Every scale handler passes the same name to StopTween and Tweener_Misc.Name, so a new
        /// scale animation takes over from the one in progress instead of running alongside it. For
        /// example, enter at 1.1 followed quickly by down at 0.9 leaves only the tween toward 0.9.
        /// </summary>
        protected virtual void OnPointerEnterScale()
        {
            if (buttonScale.onPointerEnter.scale != 0.0f)
            {
                StopTween("button.animation");

                Sequence
                (
                    Tweener_Scale.Scale(this, buttonScale.onPointerEnter.time, buttonScale.onPointerEnter.scale),
                    Tweener_Misc.Name(this, "button.animation")
                );
            }
        }

        protected virtual void OnPointerExitScale()
        {
            if (buttonScale.onPointerExit.scale != 0.0f)
            {
                StopTween("button.animation");
                
                Sequence
                (
                    Tweener_Scale.Scale(this, buttonScale.onPointerExit.time, buttonScale.onPointerExit.scale),
                    Tweener_Misc.Name(this, "button.animation")
                );
            }
        }

        protected virtual void OnPointerDownScale()
        {
            if (buttonScale.onPointerDown.scale != 0.0f)
            {
                StopTween("button.animation");
                
                Sequence
                (
                    Tweener_Scale.Scale(this, buttonScale.onPointerDown.time, buttonScale.onPointerDown.scale),
                    Tweener_Misc.Name(this, "button.animation")
                );
            }
        }

        protected virtual void OnPointerUpScale()
        {
            if (buttonScale.onPointerUp.scale != 0.0f)
            {
                StopTween("button.animation");
                
                Sequence
                (
                    Tweener_Scale.Scale(this, buttonScale.onPointerUp.time, buttonScale.onPointerUp.scale),
                    Tweener_Misc.Name(this, "button.animation")
                );
            }
        }

        protected virtual void OnPointerClickScale()
        {
            if (buttonScale.onPointerClick.scale != 0.0f)
            {
                StopTween("button.animation");
                
                Sequence
                (
                    Tweener_Scale.Scale(this, buttonScale.onPointerClick.time, buttonScale.onPointerClick.scale),
                    Tweener_Misc.Name(this, "button.animation")
                );
            }
        }

        protected virtual void OnSelectScale()
        {
            if (buttonScale.onSelect.scale != 0.0f)
            {
                StopTween("button.animation");
                
                Sequence
                (
                    Tweener_Scale.Scale(this, buttonScale.onSelect.time, buttonScale.onSelect.scale),
                    Tweener_Misc.Name(this, "button.animation")
                );
            }
        }

        /// <summary>
        /// GetComponents().button is the UnityEngine.UI.Button cached on the same object, not this
        /// class; its interactable flag is kept in step with this one.
        /// </summary>
        protected virtual void OnInteractionsEnable()
        {
            if (buttonSprites.onEnabled != null)
            {
                Node_Misc.ChangeSprite(this, buttonSprites.onEnabled);
            }

            if (GetComponents().button != null)
            {
                GetComponents().button.interactable = true;
            }
        }

        /// <summary>
        /// Sets the disabled sprite only when one is assigned; otherwise the current sprite stays
        /// as it is.
        /// </summary>
        protected virtual void OnInteractionsDisable()
        {
            if (buttonSprites.onDisabled != null)
            {
                Node_Misc.ChangeSprite(this, buttonSprites.onDisabled);
            }

            if (GetComponents().button != null)
            {
                GetComponents().button.interactable = false;
            }
        }

        public virtual void EnableInteractions()
        {
            interactable = true;

            OnInteractionsEnable();
        }

        public virtual void DisableInteractions()
        {
            interactable = false;

            OnInteractionsDisable();
        }

        /// <summary>
        /// Has the same effect as EnableInteractions or DisableInteractions, but it does not call
        /// them, so overrides of those two methods are not reached through here.
        /// </summary>
        public virtual void SetInteractions(bool interactable)
        {
            this.interactable = interactable;

            if (this.interactable == true)
            {
                OnInteractionsEnable();
            }
            else
            {
                OnInteractionsDisable();
            }
        }

        public virtual bool IsInteractable()
        {
            return interactable;
        }

        /// <summary>
        /// While the pointer is held, this fires the move event once per physics step, so its rate
        /// follows the fixed timestep rather than pointer motion.
        /// </summary>
        protected override void FixedUpdate()
        {
            base.FixedUpdate();

            if (active == true)
            {
                OnMove();
            }
        }
    }   
}
