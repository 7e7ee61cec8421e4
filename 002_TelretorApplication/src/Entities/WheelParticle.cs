/*
 * Entity that shows a sprite drawn at random from its configured list each time SetSprite is
 * called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Telretor.Application.Entities {
  public class WheelParticle : Entity {
    [Header("WheelParticle sprites")]
    public List<Sprite> sprites;
    public WheelParticle() {}
    protected override void OnCreate() {
      base.OnCreate();
    }
    protected override void OnDestroyed() {
      base.OnDestroyed();
    }
    public virtual void SetSprite() {
      Node_Misc.SetSprite(this, ListExtensions.Random(sprites));
    }
  }
}
