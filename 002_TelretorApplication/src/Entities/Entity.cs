/*
 * Base for level objects, holding the Controller reference that subclasses read.
 */
using UnityEngine;

namespace Telretor.Application.Entities {
  public class Entity : Node {
    [Header("Entity references")]
    public Controller controller;
    public Entity() {}
  }
}
