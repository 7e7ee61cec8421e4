/*
 * Element subclass that adds one Node reference; it inherits the collision routing and the
 * off-screen cleanup.
 */
using UnityEngine;

namespace Telretor.Application.Entities {
  public class Springboard : Element {
    [Header("Springboard references")]
    public Node element;
    public Springboard() {}
    protected override void OnCreate() {
      base.OnCreate();
    }
    protected override void OnDestroyed() {
      base.OnDestroyed();
    }
  }
}
