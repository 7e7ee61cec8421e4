/*
 * Builds a platform whose length along z is 15.63 times its size, so size 2 gives 31.26 units. On
 * creation it hides its optional decoration, springboard and boost children, moves itself under
 * the environment parent and applies the current plate texture. Call SetSize before
 * EnableColliders, because the colliders and the decoration are sized from it. Landings feed the
 * shared streak counter, and UpdateDecoration shows or hides a highlight to match that counter.
 */
using UnityEngine;

namespace Telretor.Application.Entities {
  public class Plate : Element {
    [Header("Plate references")]
    public Node decoration;
    public Springboard springboard;
    public Boost boost;
    [Header("Plate references")]
    public BoxCollider collider1;
    public BoxCollider collider2;
    protected double speed = 0.0;
    protected int index = 0;
    protected int size = 0;
    public Plate() {}
    protected override void OnCreate() {
      base.OnCreate();
      decoration.Destroy();
      Node_Misc.SetParent(this, controller.environment.parent, false);
      springboard.Destroy();
      boost.Destroy();
      UpdateTexture();
    }
    protected override void OnDestroyed() {
      base.OnDestroyed();
    }
    /// <summary>
    /// A perfect landing advances the streak and flashes the decoration across the full plate. The
    /// first sequence waits, fades it out and then destroys it, while a second sequence runs a
    /// scale tween alongside. Any other landing resets the streak.
    /// </summary>
    public virtual void OnLand(bool perfect) {
      if (perfect) {
        controller.controllers.streak.UpdateIndex();
        decoration.Create();
        Node_Color.SetFade(decoration, 1.0);
        Node_Scale.SetScale(decoration, 1.0, 15.63f * GetSize(), 1.0);
        Node_Position.SetPosition(decoration, 0.0, 0.01, 15.63f * GetSize() / 2);
        decoration.StopTweens();
        decoration.Spawn(decoration.Sequence(
          Tweener_Delay.Delay(decoration, 0.04),
          Tweener_Color.Fade(decoration, 0.1, 0.0),
          Tweener_Misc.Finish(decoration, () => {
            decoration.Destroy();
          })
        ), decoration.Sequence(
          Tweener_Scale.Scale(decoration, 0.04, 6.0, 15.63f * GetSize(), 1.0)
        ));
      } else {
        controller.controllers.streak.Reset();
      }
    }
    /// <summary>
    /// Both boxes are 6 wide and 2 tall, span the plate's length and are centred at half that
    /// length. For example, size 2 gives a length of 31.26 centred at z 15.63, with collider1 set
    /// 0.8 lower than collider2. A size of 0 gives colliders of zero length.
    /// </summary>
    public virtual void EnableColliders() {
      collider1.enabled = true;
      collider2.enabled = true;
      collider1.center = new Vector3(0, -0.8f, (15.63f * GetSize() / 2));
      collider1.size = new Vector3(6, 2, 15.63f * GetSize());
      collider2.center = new Vector3(0, -0.0f, (15.63f * GetSize() / 2));
      collider2.size = new Vector3(6, 2, 15.63f * GetSize());
    }
    public virtual void DisableColliders() {
      collider1.enabled = false;
      collider2.enabled = false;
    }
    /// <summary>
    /// Speed and index are only stored and returned here.
    /// </summary>
    public virtual void SetSpeed(double speed) {
      this.speed = speed;
    }
    public virtual void SetSize(int size) {
      this.size = size;
    }
    public virtual void SetIndex(int index) {
      this.index = index;
    }
    public virtual double GetSpeed() {
      return speed;
    }
    public virtual int GetSize() {
      return size;
    }
    public virtual int GetIndex() {
      return index;
    }
    /// <summary>
    /// This acts only while colliders are enabled. The create flag makes repeated calls harmless:
    /// it fades the highlight in to 0.5 once while the streak is above zero, and fades it out and
    /// destroys it once after the streak drops to zero.
    /// </summary>
    public virtual void UpdateDecoration() {
      if(collider1.enabled) {
        if (controller.controllers.streak.GetIndex() > 0) {
          if (!decoration.states.create) {
            decoration.Create();
            Node_Color.SetFade(decoration, 0.0);
            Node_Scale.SetScale(decoration, 1.0, 15.63f * GetSize(), 1.0);
            Node_Position.SetPosition(decoration, 0.0, 0.01, 15.63f * GetSize() / 2);
            decoration.Sequence(
              Tweener_Color.Fade(decoration, 0.1, 0.5)
            );
          }
        } else if (decoration.states.create) {
          decoration.StopTweens();
          decoration.Sequence(
            Tweener_Color.Fade(decoration, 0.1, 0.0),
            Tweener_Misc.Finish(decoration, () => {
              decoration.Destroy();
            })
          );
        }
      }
    }
    protected virtual void UpdateTexture() {
      Node_Misc.SetTexture(this, "Plates/" + controller.environment.index.plate);
    }
    protected override void Update() {
      base.Update();
      collider1.center = new Vector3(collider1.center.x, collider1.center.y, collider1.center.z);
      collider2.center = new Vector3(collider2.center.x, collider2.center.y, collider2.center.z);
    }
  }
}
