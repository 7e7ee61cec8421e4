/*
 * Element whose UpdateColor does nothing, so colour changes from the controller never reach it.
 */
using UnityEngine;

namespace Telretor.Application.Entities {
  public class Trampoline : Element {
    public Trampoline() {}
    protected override void OnCreate() {
      base.OnCreate();
    }
    protected override void OnDestroyed() {
      base.OnDestroyed();
    }
    protected override void UpdateColor() {}
  }
}
