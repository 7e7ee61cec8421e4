/*
 * Gives every level piece its shared behaviour. Each collision or trigger message is routed by the
 * other object's tag to an empty virtual hook, and the hook receives that object's matching
 * component. Tags with no case are ignored. Every frame the piece takes its colour from the
 * controller. During play it removes itself once the character has moved far enough past it.
 * Subclasses override only the hooks they need, so the checks on tags and the lookups of
 * components stay in one place.
 */
using UnityEngine;

namespace Telretor.Application.Entities {
  public class Element : Entity {
    public Element() {}
    protected override void OnCreate() {
      base.OnCreate();
    }
    protected override void OnDestroyed() {
      base.OnDestroyed();
    }
    /// <summary>
    /// This is overridden without calling base, so whatever Node does on a change of visibility
    /// does not run for elements.
    /// </summary>
    protected override void OnBecameInvisible() {
    }
    protected override void OnBecameVisible() {
    }
    /// <summary>
    /// The component is fetched after the tag matches, so an object that is tagged but has no such
    /// component reaches the hook as null.
    /// </summary>
    protected virtual void OnCollisionEnter(Collision collision) {
      switch (collision.gameObject.tag) {
        case "CHARACTER":
          OnCollisionEnterWithCharacter(collision, collision.gameObject.GetComponent<Character>());
          break;

        case "PLATE":
          OnCollisionEnterWithPlate(collision, collision.gameObject.GetComponent<Plate>());
          break;

        case "SPRINGBOARD":
          OnCollisionEnterWithSpringboard(collision, collision.gameObject.GetComponent<Springboard>());
          break;

        case "TRAMPOLINE":
          OnCollisionEnterWithTrampoline(collision, collision.gameObject.GetComponent<Trampoline>());
          break;
      }
    }
    /// <summary>
    /// This mirrors OnCollisionEnter for the same four tags, so a subclass can pair enter and exit
    /// hooks for each kind of object.
    /// </summary>
    protected virtual void OnCollisionExit(Collision collision) {
      switch (collision.gameObject.tag) {
        case "CHARACTER":
          OnCollisionExitWithCharacter(collision, collision.gameObject.GetComponent<Character>());
          break;

        case "PLATE":
          OnCollisionExitWithPlate(collision, collision.gameObject.GetComponent<Plate>());
          break;

        case "SPRINGBOARD":
          OnCollisionExitWithSpringboard(collision, collision.gameObject.GetComponent<Springboard>());
          break;

        case "TRAMPOLINE":
          OnCollisionExitWithTrampoline(collision, collision.gameObject.GetComponent<Trampoline>());
          break;
      }
    }
    /// <summary>
    /// Only contact with a plate is routed each frame; staying in contact with anything else
    /// reaches no hook.
    /// </summary>
    protected virtual void OnCollisionStay(Collision collision) {
      switch (collision.gameObject.tag) {
        case "PLATE":
          OnCollisionStayWithPlate(collision, collision.gameObject.GetComponent<Plate>());
          break;
      }
    }
    /// <summary>
    /// Triggers route five tags, and BOOST and COIN appear only here. CHARACTER is not routed, so
    /// overlapping a character through a trigger reaches no hook.
    /// </summary>
    protected virtual void OnTriggerEnter(Collider collider) {
      switch (collider.gameObject.tag) {
        case "PLATE":
          OnTriggerEnterWithPlate(collider, collider.gameObject.GetComponent<Plate>());
          break;

        case "SPRINGBOARD":
          OnTriggerEnterWithSpringboard(collider, collider.gameObject.GetComponent<Springboard>());
          break;

        case "TRAMPOLINE":
          OnTriggerEnterWithTrampoline(collider, collider.gameObject.GetComponent<Trampoline>());
          break;

        case "BOOST":
          OnTriggerEnterWithBoost(collider, collider.gameObject.GetComponent<Boost>());
          break;

        case "COIN":
          OnTriggerEnterWithCoin(collider, collider.gameObject.GetComponent<Coin>());
          break;
      }
    }
    protected virtual void OnTriggerExit(Collider collider) {
      switch (collider.gameObject.tag) {
        case "PLATE":
          OnTriggerExitWithPlate(collider, collider.gameObject.GetComponent<Plate>());
          break;

        case "SPRINGBOARD":
          OnTriggerExitWithSpringboard(collider, collider.gameObject.GetComponent<Springboard>());
          break;

        case "TRAMPOLINE":
          OnTriggerExitWithTrampoline(collider, collider.gameObject.GetComponent<Trampoline>());
          break;

        case "BOOST":
          OnTriggerExitWithBoost(collider, collider.gameObject.GetComponent<Boost>());
          break;

        case "COIN":
          OnTriggerExitWithCoin(collider, collider.gameObject.GetComponent<Coin>());
          break;
      }
    }
    /// <summary>
    /// Only a boost overlap is reported each frame, which lets a subclass apply an effect for as
    /// long as it stays inside.
    /// </summary>
    protected virtual void OnTriggerStay(Collider collider) {
      switch (collider.gameObject.tag) {
        case "BOOST":
          OnTriggerStayWithBoost(collider, collider.gameObject.GetComponent<Boost>());
          break;
      }
    }
    protected virtual void OnTriggerStayWithBoost(Collider collider, Boost boost) {}
    protected virtual void OnTriggerEnterWithPlate(Collider collider, Plate plate) {}
    protected virtual void OnTriggerEnterWithSpringboard(Collider collider, Springboard springboard) {}
    protected virtual void OnTriggerEnterWithTrampoline(Collider collider, Trampoline trampoline) {}
    protected virtual void OnTriggerEnterWithBoost(Collider collider, Boost boost) {}
    protected virtual void OnTriggerEnterWithCoin(Collider collider, Coin coin) {}
    protected virtual void OnTriggerExitWithPlate(Collider collider, Plate plate) {}
    protected virtual void OnTriggerExitWithSpringboard(Collider collider, Springboard springboard) {}
    protected virtual void OnTriggerExitWithTrampoline(Collider collider, Trampoline trampoline) {}
    protected virtual void OnTriggerExitWithBoost(Collider collider, Boost boost) {}
    protected virtual void OnTriggerExitWithCoin(Collider collider, Coin coin) {}
    protected virtual void OnCollisionStayWithPlate(Collision collision, Plate plate) {}
    protected virtual void OnCollisionEnterWithCharacter(Collision collision, Character character) {}
    protected virtual void OnCollisionEnterWithPlate(Collision collision, Plate plate) {}
    protected virtual void OnCollisionEnterWithSpringboard(Collision collision, Springboard springboard) {}
    protected virtual void OnCollisionEnterWithTrampoline(Collision collision, Trampoline trampoline) {}
    protected virtual void OnCollisionExitWithCharacter(Collision collision, Character character) {}
    protected virtual void OnCollisionExitWithPlate(Collision collision, Plate plate) {}
    protected virtual void OnCollisionExitWithSpringboard(Collision collision, Springboard springboard) {}
    protected virtual void OnCollisionExitWithTrampoline(Collision collision, Trampoline trampoline) {}
    /// <summary>
    /// Subclasses can override this to keep their own colour, as Trampoline does.
    /// </summary>
    protected virtual void UpdateColor() {
      Node_Color.SetColor(this, Node_Color.GetColor(controller.control));
    }
    /// <summary>
    /// UpdateColor runs every frame in every state, but the cleanup check runs only in the GAME
    /// state.
    /// </summary>
    protected override void Update() {
      base.Update();
      UpdateColor();
      switch (controller.state) {
        case Controller.State.GAME:
          // The piece goes once it lies more than 100 units behind the character along z. For
          // example, with the character at z 250 the threshold is 150, so a piece at z 149 is
          // destroyed and one at 150 stays.
          if (transform.position.z < controller.character.transform.position.z - 100.0f) {
            // Children that carry a Node are destroyed one by one before the element itself;
            // children without one are skipped.
            foreach (Transform child in transform) {
              Node node = child.GetComponent<Node>();
              if (node != null) {
                node.Destroy();
              }
            }
            Destroy();
          }
          break;
      }
    }
  }
}
